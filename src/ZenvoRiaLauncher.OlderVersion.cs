/*
 * Starts the zenvoRia executable at the configured path when no zenvoRia process runs, or after
 * killing those started from other paths. It then waits for the service to publish its connector
 * info. The check-and-start step runs only while a mutex from GarnoTroMutexHandler is held; when
 * the mutex is not obtained, the step is retried every 100 ms until the deadline. A started
 * process receives the optional licensee metadata as XML on its standard input. Afterwards the
 * connector info file in the config directory is polled until its process id matches a running
 * zenvoRia process. Named-pipe bindings skip this wait.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using DentalConfig;
using DentalConfig.Utils;
using log4net;
using zenvoRia.Model;
using Binding = System.ServiceModel.Channels.Binding;

namespace zenvoRia.Common
{
    public class ZenvoRiaLauncher
    {
        private static readonly ILog _logger = LogManager.GetLogger(typeof(ZenvoRiaLauncher));

        private readonly TimeSpan _readConnectorInfoRetryPeriod;
        private readonly string _zenvoRiaPath;
        private readonly string _configDir;
        private readonly string _languageId;
        private DentalDBMetadata _licenseeMetadata;
        /// <summary>
        /// Prefix for some log lines; it stays empty until SetTrace is called, for example "Trace
        /// abc. " after SetTrace("abc").
        /// </summary>
        private string _traceStr = string.Empty;

        // Mutex Handles
        // System mutexes are a resource of the OS and can even span multiple processes of different applications
        private Mutex _zenvoRiaRunningMutex = null;

        /// <summary>
        /// When no retry period is given, the connector info file is polled every 100 ms.
        /// </summary>
        public ZenvoRiaLauncher(string executablePath, string configDir, string languageId, TimeSpan? readConnectorInfoRetryPeriod = null)
        {
            _zenvoRiaPath = executablePath;
            _configDir = configDir;
            _languageId = languageId;
            _readConnectorInfoRetryPeriod = readConnectorInfoRetryPeriod ?? TimeSpan.FromMilliseconds(100);
        }

        public void SetLicenseeMetadata(DentalDBMetadata licenseeMetadata)
        {
            if (licenseeMetadata == null)
            {
                throw new ArgumentNullException(nameof(licenseeMetadata));
            }
            _licenseeMetadata = licenseeMetadata;
        }

        public void SetTrace(string traceId)
        {
            _traceStr = $"Trace {traceId}. ";
        }

        /// <summary>
        /// The finally block waits for the service info even when the start step throws, so
        /// serviceInfo is always assigned before the exception propagates. serviceInfo is null when
        /// no matching info is found before the deadline.
        /// </summary>
        public void EnsureServiceProcessIsRunning(DateTime deadline, out ZenvoRiaInfo serviceInfo)
        {
            if (!File.Exists(_zenvoRiaPath))
            {
                _logger.Debug(_traceStr + $"Could not find ZenvoRia executable at {_zenvoRiaPath}");
                throw new FileNotFoundException($"Unable to locate ZenvoRia executable at: {_zenvoRiaPath}");
            }

            try
            {
                EnsureServiceProcessIsRunningCore(deadline);
            }
            finally
            {
                var runningProcesses = GetZenvoRiaInstancesCurrentlyRunning();

                // Process ids are taken after the start step, so a freshly started instance is
                // among the ids the info file may match.
                AwaitServiceInfo(deadline, runningProcesses.Select(t => t.Process.Id), out serviceInfo);
            }
        }

        private void EnsureServiceProcessIsRunningCore(DateTime deadline)
        {
            // The running-process check, the kill and the start all happen only while this mutex
            // is held, and it is released in the finally block.
            if (GarnoTroMutexHandler.GetMutex(GarnoTroMutexHandler.OldProcessCleanupMutexName, ref _zenvoRiaRunningMutex))
            {
                try
                {
                    var runningProcesses = GetZenvoRiaInstancesCurrentlyRunning();
                    if (runningProcesses.Count == 0)
                    {
                        _logger.Debug("No instances already running. Starting new instance.");
                        StartNextInstance(_zenvoRiaPath);
                        return;
                    }

                    // Paths are compared case-insensitively, so C:\App\zenvoRia.exe and
                    // c:\app\ZENVORIA.EXE count as the same instance.
                    var otherProcesses = runningProcesses
                        .Where(t => !string.Equals(_zenvoRiaPath, t.Path, StringComparison.InvariantCultureIgnoreCase))
                        .ToList();
                    // When every running process comes from our own path, nothing is started or
                    // killed.
                    if (otherProcesses.Count == 0)
                    {
                        _logger.Debug("Our instance is the only one currently running.");
                        return;
                    }
                    else if (!TryKillProcesses(otherProcesses.Select(t => t.Process)))
                    {
                        _logger.Error("Could not stop all running instances. Not starting new instance.");
                        return;
                    }

                    _logger.Debug("Killed running instances and will start new one.");
                    // The other processes have been killed, and a new instance is started from
                    // _zenvoRiaPath.
                    StartNextInstance(_zenvoRiaPath);
                }
                finally
                {
                    GarnoTroMutexHandler.ReleaseMutex(ref _zenvoRiaRunningMutex);
                }
            }
            else
            {
                // Another caller holds the mutex. After 100 ms the whole step is retried
                // recursively until the UTC deadline has passed.
                int waitTime = 100;
                _logger.Info($"Tried to spawn two processes at the same time. Waiting {waitTime}ms before trying again.");
                Thread.Sleep(waitTime);

                if (DateTime.UtcNow < deadline)
                {
                    EnsureServiceProcessIsRunningCore(deadline);
                }
                else
                {
                    _logger.Error("Deadline has been reached. No longer trying to start process.");
                }
            }
        }

        /// <summary>
        /// Only processes named zenvoRia whose file version parses as a Version are
        /// returned. Any failure, for example access to another process's module, yields an empty
        /// list.
        /// </summary>
        public static List<(string Path, int ProcessId, Process Process)> GetZenvoRiaInstancesCurrentlyRunning()
        {
            try
            {
                var processes = Process.GetProcessesByName("zenvoRia")
                    .Where(p => Version.TryParse(p.MainModule.FileVersionInfo.FileVersion, out var _))
                    .Select(p => (p.MainModule.FileName, p.Id, p))
                    .ToList();
                return processes;
            }
            catch (Exception e)
            {
                ErrorReporting.HandleException(e);
                _logger.Error("Failed to get other running zenvoRia instances", e);
                return new List<(string Path, int ProcessId, Process Process)>();
            }
        }

        /// <summary>
        /// Every process is tried even after one fails, and the result is false when any Kill
        /// threw.
        /// </summary>
        private bool TryKillProcesses(IEnumerable<Process> processes)
        {
            bool success = true;
            foreach (var p in processes)
            {
                try
                {
                    p.Kill();
                }
                catch (Exception e)
                {
                    string path = null;
                    try
                    {
                        path = p.MainModule.FileName;
                    }
                    catch (Exception)
                    {
                        // An exited process has no module left to name.
                    }
                    _logger.Error($"Failed to close Process {p.ProcessName} {p.Id} {path}{Environment.NewLine}{e}");
                    success = false;
                }
            }

            return success;
        }

        private void StartNextInstance(string exe)
        {
            // With language id "de", the arguments become "/Intray /LanguageId=de"; a blank
            // language id leaves only "/Intray".
            string args = "/Intray";
            if (!string.IsNullOrWhiteSpace(_languageId))
            {
                args += string.Format(" /LanguageId={0}", _languageId);
            }

            // Standard input is redirected so that the licensee metadata can be written to the new
            // process; the working directory is the executable's folder.
            var startInfo = new ProcessStartInfo(exe, args)
            {
                WorkingDirectory = Path.GetDirectoryName(exe),
                RedirectStandardInput = true
            };

            _logger.Info(_traceStr + $"Starting zenvoRia : {exe} {args}");
            var p = Process.Start(startInfo);

            if (_licenseeMetadata != null)
            {
                try
                {
                    // Disposing the stream closes the child's standard input once the XML is
                    // written. A failure here is only logged, and the process keeps running.
                    using (var inputStream = p.StandardInput.BaseStream)
                    {
                        XmlHelper.SerializeToXml(inputStream, _licenseeMetadata);
                    }
                }
                catch (Exception e)
                {
                    _logger.Warn(_traceStr + "Failed to provide metadata on startup", e);
                }
            }
        }

        /// <summary>
        /// Out of more than 1 ZenvoRia processes running, 
        /// wait for the serviceinfo location to be updated and contain process id against the supplied list of processes
        /// </summary>
        private void AwaitServiceInfo(DateTime deadline, IEnumerable<int> processIds, out ZenvoRiaInfo serviceInfo)
        {
            // The config is read from _configDir; when none exists, the default binding for the
            // platform decides.
            var connectorConfig = ZenvoRiaConfig.LoadOrCreateLocalConfig(_configDir);
            if (connectorConfig.EffectiveBindingType == GarnoTroBindingType.NetNamedPipe)
            {
                // This info carries only the binding type, with no process id or port.
                serviceInfo = new ZenvoRiaInfo { BindingType = GarnoTroBindingType.NetNamedPipe };
                return; //on named pipes, start up independent of the service info
            }

            do
            {
                if (ZenvoRiaStorage.TryReadLocalConnectorInfo(_configDir, _logger, out serviceInfo))
                {
                    // Info written by a process outside the given ids is treated as stale, and
                    // polling goes on.
                    if (serviceInfo.ProcessId != null && processIds.Contains(serviceInfo.ProcessId.GetValueOrDefault(-1)))
                    {
                        return;
                    }
                    _logger.Warn(_traceStr + "The ZenvoRia process ids do not match, the service did not write its current configuration yet.");
                }
                else //info file might not exist yet
                {
                    _logger.Warn(_traceStr + "Failed to read the service-info file.");
                }
                // The loop body runs at least once, so even a past deadline gives one read
                // attempt.
                Thread.Sleep(_readConnectorInfoRetryPeriod);
            } while (DateTime.UtcNow < deadline);

            _logger.Warn(_traceStr + "Failed to obtain the service-info.");
            // Any info read on a failed attempt is discarded, so callers get null when the
            // deadline passes.
            serviceInfo = null;
        }
    }
}
