/*
 * Connector storage for zenvoRia that names the service-info and service-config files and routes
 * each read and write override to the base WriteLocal and TryReadLocal helpers with the matching
 * file name. A shared Instance is created at type initialization, though the public constructor
 * allows more. Construction looks up the service-info directory in DentalShare settings, loading
 * the default settings file and then settings-DentalShare.xml into the same object.
 */
using System.Threading.Tasks;
using log4net;
using zenvoRia.Model;

namespace zenvoRia.Common
{
    public class ZenvoRiaStorage : ConnectorStorageBase
    {
        public static ZenvoRiaStorage Instance { get; } = new ZenvoRiaStorage();
        private const string ServiceInfoFilename = "zenvoria.info";
        private const string ServiceConfigFilename = "zenvoria.config";

        public ZenvoRiaStorage() : base(new System.Guid("D4DBCD80-4407-480C-A970-230A5984C646"))
        {
            ServiceInfoDir = ReadServiceInfoDirFromSettings();
        }

        private static string ReadServiceInfoDirFromSettings()
        {
            try
            {
                var settings = new DentalShareSettings();
                DentalConfig.ApplicationSettingsProviderBase.LoadOrUpdateApplicationSettings(DentalConfig.ConfigBase.ApplicationSettings.ConfigDir + "\\defaultsettings-DentalShare.xml", settings, "DentalShareSettings");
                DentalConfig.ApplicationSettingsProviderBase.LoadOrUpdateApplicationSettings(DentalConfig.ConfigBase.ApplicationSettings.ConfigDir + "\\settings-DentalShare.xml", settings, "DentalShareSettings");
                return settings.garnoTroConfigDir;
            }
            catch
            {
                return null;
            }
        }

        public override Task WriteLocalConnectorInfoAsync(ZenvoRiaInfo serviceInfo, string directory = null, ILog log = null)
        {
            return WriteLocal(serviceInfo, directory, ServiceInfoFilename, log);
        }

        public override Task WriteLocalConnectorConfigAsync(ZenvoRiaConfig config, string directory = null, ILog log = null)
        {
            return WriteLocal(config, directory, ServiceConfigFilename, log);
        }

        public override bool TryReadLocalConnectorInfo(string directory, ILog log, out ZenvoRiaInfo garnoTroServiceInfo)
        {
            return TryReadLocal(directory, ServiceInfoFilename, log, out garnoTroServiceInfo);
        }

        /// <summary>
        /// Overload without a log passes null to TryReadLocal.
        /// </summary>
        public override bool TryReadLocalConnectorInfo(string directory, out ZenvoRiaInfo garnoTroServiceInfo)
        {
            return TryReadLocal(directory, ServiceInfoFilename, null, out garnoTroServiceInfo);
        }

        public override bool TryReadLocalConnectorConfig(string directory, ILog log, out ZenvoRiaConfig config)
        {
            return TryReadLocal(directory, ServiceConfigFilename, log, out config);
        }
    }
}
