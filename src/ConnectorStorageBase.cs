using System;
using System.IO;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using DentalConfig.Utils.Threading.Tasks;
using log4net;

namespace zenvoRia.Common
{
    //Note: The lock-handle cannot be disposed as it's a singleton class
    //      Assumption: There will never be more than 1 instance running at a time
    //      Assumption: After the process is replaced, the lock will be also removed

    public abstract class ConnectorStorageBase : IConnectorStorage
    {
        /// <summary>
        /// Starts signaled, so the first waiter gets in immediately. Auto-reset lets exactly one
        /// waiter through for each Set. Named handles exist on Windows only: elsewhere the lock holds
        /// within the process, and FileShare.None keeps other processes out of the file.
        /// </summary>
        private readonly Lazy<EventWaitHandle> _fileLockHandle;

        private Guid FileLockHandleName { get; }

        protected ConnectorStorageBase(Guid fileLockHandleName)
        {
            FileLockHandleName = fileLockHandleName;
            _fileLockHandle = new Lazy<EventWaitHandle>(() => new EventWaitHandle(true, EventResetMode.AutoReset, OperatingSystem.IsWindows() ? FileLockHandleName.ToString() : null), LazyThreadSafetyMode.ExecutionAndPublication);
        }

        /// <summary>
        /// The directory used when a call passes none.
        /// </summary>
        protected string ServiceInfoDir { get; set; }

        /// <summary>
        /// Failures, including a lock timeout, are logged and swallowed. Only a null contract
        /// throws.
        /// </summary>
        public abstract Task WriteLocalConnectorInfoAsync(ZenvoRiaInfo serviceInfo, string directory = null, ILog log = null);

        public abstract Task WriteLocalConnectorConfigAsync(ZenvoRiaConfig config, string directory = null, ILog log = null);

        public abstract bool TryReadLocalConnectorInfo(string directory, ILog log, out ZenvoRiaInfo garnoTroServiceInfo);

        public abstract bool TryReadLocalConnectorInfo(string directory, out ZenvoRiaInfo garnoTroServiceInfo);

        public abstract bool TryReadLocalConnectorConfig(string directory, ILog log, out ZenvoRiaConfig config);

        /// <summary>
        /// A missing or unreadable config file yields a fresh config with port 0. With port 0 no
        /// port suffix is added to TCP addresses.
        /// </summary>
        public ZenvoRiaConfig LoadOrCreateLocalConfig(string directory = null)
        {
            if (!TryReadLocalConnectorConfig(directory, null, out var config))
            {
                config = new ZenvoRiaConfig { NetTcpPort = 0 };
            }
            return config;
        }

        private EventWaitHandle FileLockHandle => _fileLockHandle.Value;

        protected async Task WriteLocal<T>(T contract, string directory, string filename, ILog log) where T : class
        {
            if (contract == null)
            {
                throw new ArgumentNullException(nameof(contract));
            }

            var handle = FileLockHandle;
            var locked = false;
            try
            {
                var path = GetServiceDataPath(directory, filename);

                // wait until we can acquire the lock (immediately, should be always obtained!)
                locked = await handle.WaitOneAsync(TimeSpan.FromSeconds(5));
                if (!locked)
                {
                    log?.Warn($"Failed to obtain a lock for the service-config file at '{path}'. The service-config cannot be written.");
                    return;
                }

                // Open the file and truncate its content
                await using (var stream = File.Open(path, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    await JsonSerializer.SerializeAsync(stream, contract);
                }
            }
            catch (Exception e)
            {
                log?.Warn($"Failed to write the service-config file '{filename}': {e}");
            }
            finally
            {
                // Only a taken lock is handed on; a failed wait leaves the holder's exclusion alone.
                if (locked)
                {
                    handle.Set();
                }
            }
        }

        /// <summary>
        /// Returns false for a missing file, a lock timeout after 3 seconds, an error, or JSON
        /// null. The existence check happens before the lock is taken.
        /// </summary>
        protected bool TryReadLocal<T>(string directory, string filename, ILog log, out T contract) where T : class
        {
            contract = default;
            var handle = FileLockHandle;
            var locked = false;

            try
            {
                var path = GetServiceDataPath(directory, filename);
                var fileInfo = new FileInfo(path);
                if (!fileInfo.Exists)
                {
                    log?.Info($"The service-config file '{path}' does not exist.");
                    return false;
                }

                // wait until we can acquire the lock (immediately, should be always obtained!)
                locked = handle.WaitOne(TimeSpan.FromSeconds(3));
                if (!locked)
                {
                    log?.Info($"Failed to obtain a file lock for the service-config file '{path}'.");
                    return false;
                }

                // FileShare.None keeps other readers and writers out while the JSON is parsed.
                using var stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.None);
                contract = JsonSerializer.Deserialize<T>(stream);
                return contract != null;
            }
            catch (Exception e)
            {
                log?.Error($"Failed to read service-config from file: {e}");
                return false;
            }
            finally
            {
                // Only a taken lock is handed on; a failed wait leaves the holder's exclusion alone.
                if (locked)
                {
                    handle.Set();
                }
            }
        }

        /// <summary>
        /// A null directory falls back to the configured one. The directory is created if needed,
        /// and a blank result throws ArgumentException.
        /// </summary>
        private string GetServiceDataPath(string directory, string filename)
        {
            directory = directory ?? ServiceInfoDir;

            if (string.IsNullOrEmpty(directory))
            {
                throw new ArgumentException("The service-info directory could not be obtained.");
            }

            Directory.CreateDirectory(directory);
            return Path.Combine(directory, filename);
        }
    }
}
