/*
 * Brings the running zenvoRia processes in line with one configured executable and then waits for
 * the service to publish its info. Start-up and cleanup each take a cross-process named mutex,
 * list processes named zenvoRia and kill those whose executable path differs from ours; start-up
 * also launches our executable when none is running or after the others are killed.
 * EnsureServiceProcessIsRunning then polls the connector storage until the service-info file names
 * one of the known process ids or the deadline passes. Both paths use the same mutex field and
 * release it in finally blocks.
 */
using DentalConfig.Utils;
using EnumerableExtensions;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using zenvoRia.Model;
using System.Diagnostics;
using System.IO;
using System.Threading;
using zenvoRia.Common.Model;

namespace zenvoRia.Common
{
    /// <summary>
    /// This class handles starting and querying of the zenvoRia app.
    /// </summary>
    public class ZenvoRiaLauncher : IZenvoRiaLauncher
    {
        /// <summary>
        /// Supplies the local config and the service-info file read by AwaitServiceInfo.
        /// </summary>
        private readonly IConnectorStorage _connectorStorage;

        /// <summary>
        /// Pause between reads of the service-info file; the constructor uses 100 ms when given
        /// null.
        /// </summary>
        private readonly TimeSpan _readConnectorInfoRetryPeriod;
        private readonly string _zenvoRiaPath;
        private readonly string _configDir;
        private readonly string _languageId;
        private readonly DentalDBMetadata _licenseeMetadata;
        private Mutex _zenvoRiaRunningMutex;
        private bool _checkIsTrustedAssemblyFile;
        private static readonly ILog _logger = LogManager.GetLogger(typeof(ZenvoRiaLauncher));
        private string _traceStr = string.Empty;

        public ZenvoRiaLauncher(string executablePath, string configDir, string languageId, TimeSpan? readConnectorInfoRetryPeriod, DentalDBMetadata licenseeMetadata, string traceId, bool checkIsTrustedAssemblyFile, IConnectorStorage connectorStorage)
        {
            _zenvoRiaPath = executablePath;
            _configDir = configDir;
            _languageId = languageId;
            // A null trace id gives no prefix; an id such as "abc" makes every log line start with
            // "Trace abc. ".
            _traceStr = traceId == null ? string.Empty : $"Trace {traceId}. ";
            _licenseeMetadata = licenseeMetadata;
            _readConnectorInfoRetryPeriod = readConnectorInfoRetryPeriod ?? TimeSpan.FromMilliseconds(100);
            _checkIsTrustedAssemblyFile = checkIsTrustedAssemblyFile;
            _connectorStorage = connectorStorage;
        }

        /// <summary>
        /// A missing executable throws FileNotFoundException before any process is listed, killed
        /// or started.
        /// </summary>
        public void EnsureServiceProcessIsRunning(DateTime deadline, out ZenvoRiaInfo serviceInfo)
        {
            if (!File.Exists(_zenvoRiaPath))
            {
                _logger.Debug(_traceStr + "Could not find ZenvoRia executable at " + _zenvoRiaPath);
                throw new FileNotFoundException("Unable to locate ZenvoRia executable at: " + _zenvoRiaPath);
            }
            List<RunningConnectorInstance> processes = new();
            try
            {
                processes = EnsureServiceProcessIsRunningCore(deadline);
            }
            finally
            {
                // Runs even when the process step throws; processes is then still the empty list,
                // so unless the binding is named pipe the wait can only end at the deadline with
                // null info before the exception propagates.
                AwaitServiceInfo(deadline, processes.Select(t => t.ProcessId), out serviceInfo);
            }


        }


        /// <summary>
        /// Returns false at once when another caller holds the cleanup mutex, because GetMutex
        /// waits only 1 ms. Otherwise it kills every zenvoRia process whose path differs from ours
        /// and returns whether every kill succeeded; it never starts a process.
        /// </summary>
        public bool CleanUpOtherInstances()
        {
            if (!GarnoTroMutexHandler.GetMutex(GarnoTroMutexHandler.OldProcessCleanupMutexName, ref _zenvoRiaRunningMutex))
            {
                _logger.Debug(_traceStr + "A different instance is currently cleaning up.");
                return false;
            }


            try
            {
                var zenvoRiaInstancesCurrentlyRunning = GetZenvoRiaInstancesCurrentlyRunning();

                var differentInstances = GetOtherConnecorInstancesCurrentlyRunning(zenvoRiaInstancesCurrentlyRunning, _zenvoRiaPath);

                if (differentInstances.Count == 0)
                {
                    _logger.Debug(_traceStr + "No other instances already running.");
                    return true;
                }

                var allProcessesStopped = TryKillProcesses(differentInstances.Select(t => t.Process));

                if (!allProcessesStopped)
                {
                    _logger.Error(_traceStr + "Could not stop all running instances. Not starting new instance.");
                    return false;
                }

                return true;
            }
            finally
            {
                GarnoTroMutexHandler.ReleaseMutex(ref _zenvoRiaRunningMutex);
            }
        }

        /// <summary>
        /// While the mutex is busy it sleeps 100 ms and calls itself again, so a deadline 5 s away
        /// allows roughly 50 attempts. Once the deadline has passed it returns the current process
        /// list without killing or starting anything.
        /// </summary>
        private List<RunningConnectorInstance> EnsureServiceProcessIsRunningCore(DateTime deadline)
        {
            if (!GarnoTroMutexHandler.GetMutex(GarnoTroMutexHandler.OldProcessCleanupMutexName, ref _zenvoRiaRunningMutex))
            {
                int waitInMs = 100;

                _logger.Info($"{_traceStr}Tried to spawn two processes at the same time. Waiting {waitInMs}ms before trying again.");

                Thread.Sleep(waitInMs);

                if (DateTime.UtcNow < deadline)
                {
                    return EnsureServiceProcessIsRunningCore(deadline);
                }
                _logger.Error(_traceStr + "Deadline has been reached. No longer trying to start process.");
                return GetZenvoRiaInstancesCurrentlyRunning();


            }

            try
            {
                // Three outcomes follow: nothing running starts ours; only our path running reuses
                // those; otherwise the others are killed and ours started, unless a kill fails, in
                // which case the unchanged list, others included, is returned.
                List<RunningConnectorInstance> zenvoRiaInstancesCurrentlyRunning = GetZenvoRiaInstancesCurrentlyRunning();

                //We didn't have any instances, lets start one
                if (zenvoRiaInstancesCurrentlyRunning.Count == 0)
                {
                    _logger.Debug(_traceStr + "No instances already running. Starting new instance.");
                    var processInfo = StartNextInstance(_zenvoRiaPath);
                    zenvoRiaInstancesCurrentlyRunning.Add(processInfo);
                    return zenvoRiaInstancesCurrentlyRunning;
                }

                var differentInstances = GetOtherConnecorInstancesCurrentlyRunning(zenvoRiaInstancesCurrentlyRunning, _zenvoRiaPath);

                //All running instances have this executablePath and are thus valid. We use those
                if (differentInstances.Count == 0)
                {
                    _logger.Debug(_traceStr + "Our instance is the only one currently running.");
                    return zenvoRiaInstancesCurrentlyRunning;
                }
                //Otherwise we start a new process with the current executablePath and wait for that one to start.
                var allProcessesStopped = TryKillProcesses(differentInstances.Select(t => t.Process));

                if (!allProcessesStopped)
                {
                    _logger.Error(_traceStr + "Could not stop all running instances. Not starting new instance.");
                    return zenvoRiaInstancesCurrentlyRunning;
                }

                // Removes entries by path, so every entry sharing a killed entry's path goes,
                // including all null-path entries when a null-path process was killed; what
                // remains has our path.
                zenvoRiaInstancesCurrentlyRunning.RemoveAll(instance => differentInstances.Any(killedInstance => string.Equals(killedInstance.Path, instance.Path, StringComparison.InvariantCultureIgnoreCase)));

                _logger.Debug(_traceStr + "Killed running instances and will start new one.");

                // Started while the mutex is still held, so another launcher waiting on the mutex
                // finds this process when it next lists instances.
                var newProcessInfo = StartNextInstance(_zenvoRiaPath);

                zenvoRiaInstancesCurrentlyRunning.Add(newProcessInfo);

                return zenvoRiaInstancesCurrentlyRunning;
            }
            finally
            {
                GarnoTroMutexHandler.ReleaseMutex(ref _zenvoRiaRunningMutex);
            }
        }

        /// <summary>
        /// Matches by process name only, wherever the executable lives. A process whose path can't
        /// be read is listed with a null path. On any other failure it reports the error and returns
        /// an empty list, which start-up treats as no instance running.
        /// </summary>
        public static List<RunningConnectorInstance> GetZenvoRiaInstancesCurrentlyRunning()
        {
            try
            {
                return Process.GetProcessesByName("zenvoRia").Select(p => new RunningConnectorInstance()
                {
                    Path = GetMainModulePath(p),
                    Process = p,
                    ProcessId = p.Id
                }).ToList();
            }
            catch (Exception e)
            {
                DentalConfig.ErrorReporting.HandleException(e);
                _logger.Error("Failed to get other running zenvoRia instances", e);
                return new List<RunningConnectorInstance>();
            }
        }

        /// <summary>
        /// Null when the process's main module can't be read, for example when access is denied or
        /// the process has exited.
        /// </summary>
        private static string GetMainModulePath(Process process)
        {
            try
            {
                return process.MainModule?.FileName;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Keeps entries whose path differs from ours ignoring case, so "C:\App\zenvoRia.exe" and
        /// "c:\app\ZENVORIA.EXE" count as the same. An entry with a null path is kept unless our
        /// path is null too, so unreadable processes count as other instances and get killed. Null
        /// or empty input gives a new empty list.
        /// </summary>
        public static List<RunningConnectorInstance> GetOtherConnecorInstancesCurrentlyRunning(List<RunningConnectorInstance> runningConnectorInstances, string ourInstancePath)
        {
            if (runningConnectorInstances.IsNullOrEmpty())
            {
                return new List<RunningConnectorInstance>();
            }

            return runningConnectorInstances.Where(t => !string.Equals(ourInstancePath, t.Path, StringComparison.InvariantCultureIgnoreCase)).ToList();
        }

        /// <summary>
        /// Tries every process even after a failure and returns false if any Kill threw.
        /// </summary>
        private bool TryKillProcesses(IEnumerable<Process> processes)
        {
            bool success = true;
            foreach (Process process in processes)
            {
                try
                {
                    process.Kill();
                }
                catch (Exception e)
                {
                    _logger.Error($"{_traceStr}Failed to close Process {process.ProcessName} {process.Id} {GetMainModulePath(process)}{Environment.NewLine}{e}");
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Arguments are "/Intray", plus e.g. " /LanguageId=de" when a language id is set, and the
        /// exe runs from its own directory. Standard input is redirected only when licensee
        /// metadata exists, because that metadata is then written to it as XML.
        /// </summary>
        private RunningConnectorInstance StartNextInstance(string exe)
        {
            string arguments = "/Intray";
            if (!string.IsNullOrWhiteSpace(_languageId))
            {
                arguments += $" /LanguageId={_languageId}";
            }

            ProcessStartInfo processInfo = new ProcessStartInfo(exe, arguments)
            {
                WorkingDirectory = Path.GetDirectoryName(exe),
                RedirectStandardInput = _licenseeMetadata != null
            };

            _logger.Info(_traceStr + "Starting zenvoRia : " + exe + " " + arguments);

            // The certificate check comes after the start is logged but before Process.Start; when
            // it fails, UnauthorizedAccessException leaves the core step, whose finally still
            // releases the mutex.
            if (_checkIsTrustedAssemblyFile && !DynamicFileRetriever.CheckTrustedExeOrDllCertificateOnFile(exe))
            {
                _logger.Warn(_traceStr + "Failed to provide check for trustiness of the assembly on startup " + exe);
                throw new UnauthorizedAccessException("Assembly is not trusted, CheckTrustedExeOrDllCertificateOnFile failed");
            }

            Process process = Process.Start(processInfo);

            if (_licenseeMetadata != null)
            {
                try
                {
                    // Disposing the stream closes the child's standard input once the XML is
                    // written; a failure is only logged, and the started process is still
                    // returned.
                    using (var stream = process.StandardInput.BaseStream)
                    {
                        XmlHelper.SerializeToXml(stream, _licenseeMetadata);
                    }
                }
                catch (Exception e)
                {
                    _logger.Warn(_traceStr + "Failed to provide metadata on startup", e);
                }
            }

            // Path is the exe argument itself, so it equals our configured path and the entry is
            // never treated as another instance.
            return new RunningConnectorInstance()
            {
                Path = exe,
                Process = process,
                ProcessId = process.Id
            };
        }

        /// <summary>
        /// Named-pipe configurations return at once with only the binding type set. Otherwise the
        /// file is read at least once and again after each sleep until it names one of processIds;
        /// with the default 100 ms period and a deadline 2 s away that is about 20 reads before
        /// returning null.
        /// </summary>
        private void AwaitServiceInfo(DateTime deadline, IEnumerable<int> processIds, out ZenvoRiaInfo serviceInfo)
        {
            var config = _connectorStorage.LoadOrCreateLocalConfig(_configDir);
            if(config.EffectiveBindingType == GarnoTroBindingType.NetNamedPipe)
            {
                serviceInfo = new ZenvoRiaInfo() { BindingType = GarnoTroBindingType.NetNamedPipe };
                return;
            }


            do
            {
                var result = _connectorStorage.TryReadLocalConnectorInfo(_configDir, _logger, out var localServiceInfo);
                if (!result)
                {
                    _logger.Warn(_traceStr + "Failed to read the service-info file.");
                }
                else if (!localServiceInfo.ProcessId.HasValue || !processIds.Contains(localServiceInfo.ProcessId.GetValueOrDefault(-1)))
                {
                    _logger.Warn(_traceStr + "The ZenvoRia process ids do not match, the service did not write its current configuration yet.");
                }
                else
                {
                    serviceInfo = localServiceInfo;
                    return;
                }

                Thread.Sleep(_readConnectorInfoRetryPeriod);
            }
            while (DateTime.UtcNow < deadline);

            _logger.Warn(_traceStr + "Failed to obtain the service-info.");
            serviceInfo = null;
        }
    }
}
