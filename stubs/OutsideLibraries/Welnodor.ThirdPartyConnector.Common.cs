// Stand-in for the maker's Welnodor.ThirdPartyConnector.Common library (WCF naming, the transfer
// metadata base, the cross-application settings factory and the logger converter) and for its
// small welnodor and EnumerableExtensions helpers, which are not served. Only the members that
// zenvoRia.Common uses are here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DentalConfig;
using Microsoft.Extensions.Logging;

namespace Welnodor.ThirdPartyConnector.Common.Wcf
{
    public class WcfServiceNamingConfiguration
    {
        public string EndpointName { get; set; }
        public string NetTcpBindingName { get; set; }
        public string NetNamedPipeBindingName { get; set; }
    }
}

namespace Welnodor.ThirdPartyConnector.Common.Model
{
    public enum MessageDirection
    {
        Undefined,
        New,
        Response,
        ToPartner
    }

    public abstract class TransferMetadataBase
    {
        [XmlIgnore]
        public DateTime CreationDateUtc { get; set; }

        public abstract MessageDirection MessageDirection { get; set; }
    }
}

namespace Welnodor.ThirdPartyConnector.Common.Services
{
    /// <summary>
    /// Holds the logger and the settings provider; a connector names its settings class and files.
    /// </summary>
    public abstract class CrossAppSettingsFactory
    {
        protected CrossAppSettingsFactory(ILogger logger, ApplicationSettingsProviderBase settings)
        {
            Logger = logger;
            Settings = settings;
        }

        protected ILogger Logger { get; }

        protected ApplicationSettingsProviderBase Settings { get; }

        public abstract string ApplicationSettingsClassName { get; }

        public abstract string UserSettingsFileName { get; }

        public abstract string SettingsFileName { get; }

        public abstract string DefaultSettingsFileName { get; }
    }
}

namespace Welnodor.ThirdPartyConnector.Common.Utils
{
    public static class Log4NetToMicrosoftExtensionsLoggingLoggerConverter
    {
        // log4net is configured by the application itself, so the provider reads no config file.
        private static readonly ILoggerFactory _loggerFactory =
            LoggerFactory.Create(builder => builder.AddLog4Net(new Log4NetProviderOptions { ExternalConfigurationSetup = true }));

        public static ILogger<T> GetLoggerOfType<T>() => _loggerFactory.CreateLogger<T>();
    }
}

namespace welnodor
{
    /// <summary>
    /// Marks a type for the maker's XmlSerializer pre-generation; it changes nothing at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class GenerateXmlSerializerIncludeAttribute : Attribute
    {
    }
}

namespace EnumerableExtensions
{
    public static class EnumerableExtension
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();
    }
}
