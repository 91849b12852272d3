using System;
using System.IO;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using DentalConfig;
using DentalConfig.Utils.Threading.Tasks;
using log4net;

namespace zenvoRia.Common
{
    //Note: The lock-handle cannot not be disposed as it's a singleton class
    //      Assumption: There will never be more than 1 instance running at a time
    //      Assumption: After the process is replaced, the lock will be also removed

    public sealed class ZenvoRiaStorage
    {
        private const string ServiceInfoFilename = "zenvoria.info";
        private const string ServiceConfigFilename = "zenvoria.config";

        private static readonly Lazy<string> _serviceInfoDir = new Lazy<string>(ReadServiceInfoDirFromSettings, LazyThreadSafetyMode.ExecutionAndPublication);
        /// <summary>
        /// Starts signaled, so the first waiter gets in immediately. Auto-reset lets exactly one
        /// waiter through for each Set.
        /// </summary>
        private static readonly Lazy<EventWaitHandle> _fileLockHandle = new Lazy<EventWaitHandle>(() => new EventWaitHandle(true, EventResetMode.AutoReset, FileLockHandleName.ToString()), LazyThreadSafetyMode.ExecutionAndPublication);

        private static Guid FileLockHandleName { get; } = new Guid("D4DBCD80-4407-480C-A970-230A5984C646");

        /// <summary>
        /// Failures, including a lock timeout, are logged and swallowed. Only a null contract
        /// throws.
        /// </summary>
        public static Task WriteLocalConnectorInfoAsync(ZenvoRiaInfo serviceInfo, string directory = null, ILog log = null)
        {
            return WriteLocal(serviceInfo, directory, ServiceInfoFilename, log);
        }

        public static Task WriteLocalConnectorConfigAsync(ZenvoRiaConfig config, string directory = null, ILog log = null)
        {
            return WriteLocal(config, directory, ServiceConfigFilename, log);
        }

        public static bool TryReadLocalConnectorInfo(string directory, ILog log, out ZenvoRiaInfo garnoTroServiceInfo)
        {
            return TryReadLocal(directory, ServiceInfoFilename, log, out garnoTroServiceInfo);
        }

        public static bool TryReadLocalConnectorInfo(string directory, out ZenvoRiaInfo garnoTroServiceInfo)
        {
            return TryReadLocal(directory, ServiceInfoFilename, null, out garnoTroServiceInfo);
        }

        public static bool TryReadLocalConnectorConfig(string directory, ILog log, out ZenvoRiaConfig config)
        {
            return TryReadLocal(directory, ServiceConfigFilename, log, out config);
        }

        private static EventWaitHandle FileLockHandle => _fileLockHandle.Value;

        private static async Task WriteLocal<T>(T contract, string directory, string filename, ILog log) where T : class
        {
            if (contract == null)
            {
                throw new ArgumentNullException(nameof(contract));
            }

            var handle = FileLockHandle;
            try
            {
                var path = GetServiceDataPath(directory, filename);

                // wait until we can acquire the lock (immediately, should be always obtained!)
                if (!await handle.WaitOneAsync(TimeSpan.FromSeconds(5)))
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
                handle.Set();
            }
        }

        /// <summary>
        /// Returns false for a missing file, a lock timeout after 3 seconds, an error, or JSON
        /// null. The existence check happens before the lock is taken.
        /// </summary>
        private static bool TryReadLocal<T>(string directory, string filename, ILog log, out T contract) where T : class
        {
            contract = default;
            var handle = FileLockHandle;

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
                if (!handle.WaitOne(TimeSpan.FromSeconds(3)))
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
                handle.Set();
            }
        }

        /// <summary>
        /// A null directory falls back to the configured one. The directory is created if needed,
        /// and a blank result throws ArgumentException.
        /// </summary>
        private static string GetServiceDataPath(string directory, string filename)
        {
            directory = directory ?? _serviceInfoDir.Value;

            if (string.IsNullOrEmpty(directory))
            {
                throw new ArgumentException("The service-info directory could not be obtained.");
            }

            Directory.CreateDirectory(directory);
            return Path.Combine(directory, filename);
        }

        /// <summary>
        /// Defaults are loaded first, then user settings on top. Any failure returns null, which
        /// makes path lookup throw.
        /// </summary>
        private static string ReadServiceInfoDirFromSettings()
        {
            try
            {
                var settings = new zenvoRia.Model.DentalShareSettings();
                ApplicationSettingsProviderBase.LoadOrUpdateApplicationSettings(ConfigBase.ApplicationSettings.ConfigDir + @"\defaultsettings-DentalShare.xml", settings, "DentalShareSettings");
                ApplicationSettingsProviderBase.LoadOrUpdateApplicationSettings(ConfigBase.ApplicationSettings.ConfigDir + @"\settings-DentalShare.xml", settings, "DentalShareSettings");
                return settings?.garnoTroConfigDir;
            }
            catch
            {
                return null;
            }
        }
    }
}
