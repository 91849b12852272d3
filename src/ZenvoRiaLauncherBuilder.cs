/*
 * Fluent builder that collects the launcher's settings and passes them to the ZenvoRiaLauncher
 * constructor in Build. Nothing is validated: an unset executable path, config directory, language
 * id, metadata or storage is passed on as null.
 */
using System;
using zenvoRia.Model;

namespace zenvoRia.Common
{
    public class ZenvoRiaLauncherBuilder : IZenvoRiaLauncherBuilder
    {
        private string _zenvoRiaPath;
        private string _configDir;
        private string _languageId;
        private DentalDBMetadata _licenseeMetadata;
        /// <summary>
        /// Defaults to empty rather than null, so a launcher built here always gets a non-null
        /// trace id and prefixes its logs with "Trace &lt;id&gt;. ", or "Trace . " when none was
        /// set.
        /// </summary>
        private string _traceStr = string.Empty;
        /// <summary>
        /// Same 100 ms default the launcher falls back to when given null; here a value is always
        /// passed.
        /// </summary>
        private TimeSpan _readConnectorInfoRetryPeriod = TimeSpan.FromMilliseconds(100);
        /// <summary>
        /// Certificate checking of the executable stays on unless
        /// SetCheckIsTrustedAssemblyFile(false) is called.
        /// </summary>
        private bool _checkIsTrustedAssemblyFile = true;
        private IConnectorStorage _connectorStorage;

        public IZenvoRiaLauncherBuilder FromExecutable(string executablePath)
        {
            _zenvoRiaPath = executablePath;
            return this;
        }

        public IZenvoRiaLauncherBuilder SetConfigDirectory(string configDir)
        {
            _configDir = configDir;
            return this;
        }

        public IZenvoRiaLauncherBuilder SetLanguageId(string languageId)
        {
            _languageId = languageId;
            return this;
        }

        public IZenvoRiaLauncherBuilder SetLicenseeMetadata(DentalDBMetadata licenseeMetadata)
        {
            _licenseeMetadata = licenseeMetadata;
            return this;
        }

        public IZenvoRiaLauncherBuilder SetTrace(string traceStr)
        {
            _traceStr = traceStr ?? string.Empty;
            return this;
        }

        public IZenvoRiaLauncherBuilder SetReadConnectorInfoRetryPeriod(TimeSpan readConnectorInfoRetryPeriod)
        {
            _readConnectorInfoRetryPeriod = readConnectorInfoRetryPeriod;
            return this;
        }

        public IZenvoRiaLauncherBuilder SetCheckIsTrustedAssemblyFile(bool checkIsTrustedAssemblyFile)
        {
            _checkIsTrustedAssemblyFile = checkIsTrustedAssemblyFile;
            return this;
        }

        public IZenvoRiaLauncherBuilder SetConnectorStorage(IConnectorStorage connectorStorage)
        {
            _connectorStorage = connectorStorage;
            return this;
        }

        public ZenvoRiaLauncher Build()
        {
            return new ZenvoRiaLauncher(_zenvoRiaPath, _configDir, _languageId, _readConnectorInfoRetryPeriod, _licenseeMetadata, _traceStr, _checkIsTrustedAssemblyFile, _connectorStorage);
        }
    }
}
