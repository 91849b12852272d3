/*
 * Abstract settings factory that fixes the settings class name and the three settings file names,
 * all with the -mic suffix, and passes the base a logger for this type obtained through the
 * converter helper.
 */
using DentalConfig;
using Welnodor.ThirdPartyConnector.Common.Services;
using Welnodor.ThirdPartyConnector.Common.Utils;

namespace zenvoRia.Common
{
    public abstract class ZenvoRiaSettingsFactory : CrossAppSettingsFactory
    {
        public ZenvoRiaSettingsFactory(ApplicationSettingsProviderBase settings)
            : base(Log4NetToMicrosoftExtensionsLoggingLoggerConverter.GetLoggerOfType<ZenvoRiaSettingsFactory>(), settings) { }

        public override string ApplicationSettingsClassName => "ApplicationSettingsMIC";

        public override string UserSettingsFileName => "usersettings-mic.xml";

        public override string SettingsFileName => "settings-mic.xml";

        public override string DefaultSettingsFileName => "defaultsettings-mic.xml";
    }
}
