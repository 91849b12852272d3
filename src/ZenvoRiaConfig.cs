/*
 * Holds the local connector settings and builds the WCF address and binding used to reach the
 * connector service. The binding type is resolved in one order everywhere: the binding type in
 * ZenvoRiaInfo first, then the config's desired type, then the platform default.
 * CreateServiceAddress and CreateBinding both use that resolved type, so a client gets a matching
 * URI scheme and binding. The config itself is loaded through the shared ZenvoRiaStorage instance.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text.Json.Serialization;
using System.Xml;

namespace zenvoRia.Common
{
    /// <summary>
    /// Local connector settings: the TCP port and an optional preferred binding, persisted as JSON
    /// by ZenvoRiaStorage.
    /// </summary>
    public class ZenvoRiaConfig
    {
        /// <summary>
        /// Port used for net.tcp addresses; a value of 0 or less adds no port to the URI.
        /// </summary>
        public int NetTcpPort { get; set; }
        /// <summary>
        /// Null means no preference, so EffectiveBindingType falls back to the platform default.
        /// </summary>
        public GarnoTroBindingType? DesiredBindingType { get; set; }
        /// <summary>
        /// Derived from the two values below, so it is not written to the JSON file.
        /// </summary>
        [JsonIgnore]
        public GarnoTroBindingType EffectiveBindingType => DesiredBindingType ?? DefaultServiceBindingType;

        /// <summary>
        /// Windows gets named pipes and every other platform gets TCP.
        /// </summary>
        public static GarnoTroBindingType DefaultServiceBindingType =>
            RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? GarnoTroBindingType.NetNamedPipe : GarnoTroBindingType.NetTcp;

        /// <summary>
        /// Delegates to ZenvoRiaStorage.Instance; when no config can be read, it returns a new
        /// config with NetTcpPort 0.
        /// </summary>
        public static ZenvoRiaConfig LoadOrCreateLocalConfig(string directory = null)
        {
            return ZenvoRiaStorage.Instance.LoadOrCreateLocalConfig(directory);
        }

        /// <summary>
        /// The endpoint identity takes its DNS name from the URL host, which CreateServiceAddress
        /// always sets to localhost.
        /// </summary>
        public static EndpointAddress CreateRemoteAddress(GarnoTroEndpointType endpointType, ZenvoRiaConfig config = null, ZenvoRiaInfo info = null)
        {
            Uri url = CreateServiceAddress(endpointType, config, info);
            return new EndpointAddress(
                url,
                new DnsEndpointIdentity(url.DnsSafeHost));
        }

        /// <summary>
        /// Both transports get the same 4 MiB buffer and message limits, an 8 MiB buffer pool and a
        /// 4 MiB array quota. ReceiveTimeout is TimeSpan.MaxValue, so idle connections are not
        /// closed, while a send may take up to 1 minute 30 seconds.
        /// </summary>
        public static System.ServiceModel.Channels.Binding CreateBinding(GarnoTroEndpointType endpointType, ZenvoRiaConfig config = null, ZenvoRiaInfo info = null)
        {
            GarnoTroBindingType bindingType = GetEffectiveBindingType(config, info);
            string name = GetBindingName(endpointType, bindingType);

            var readerQuotas = new XmlDictionaryReaderQuotas
            {
                MaxArrayLength = 4194304
            };

            switch (bindingType)
            {
                case GarnoTroBindingType.NetTcp:
                    {
                        var b = new NetTcpBinding { Name = name };
                        // TCP runs with SecurityMode.None.
                        b.Security = new NetTcpSecurity { Mode = SecurityMode.None };
                        b.MaxBufferSize = 4194304;
                        b.MaxBufferPoolSize = 1024 * 1024 * 8;
                        b.MaxReceivedMessageSize = 4194304;
                        b.ReaderQuotas = readerQuotas;
                        b.ReceiveTimeout = TimeSpan.MaxValue;
                        b.SendTimeout = new TimeSpan(0, 1, 30);
                        return b;
                    }
                case GarnoTroBindingType.NetNamedPipe:
                    {
                        var b = new NetNamedPipeBinding { Name = name };
                        b.TransferMode = TransferMode.Buffered;
                        b.MaxBufferSize = 4194304;
                        b.MaxBufferPoolSize = 1024 * 1024 * 8;
                        b.MaxReceivedMessageSize = 4194304;
                        b.ReaderQuotas = readerQuotas;
                        b.ReceiveTimeout = TimeSpan.MaxValue;
                        b.SendTimeout = new TimeSpan(0, 1, 30);
                        return b;
                    }
                // Only reached for a binding type outside the two handled values.
                default:
                    throw new InvalidOperationException($"The ServiceBindingType returned an unexpected value: {bindingType}");
            }
        }

        public static Uri CreateServiceAddress(GarnoTroEndpointType type, string uriScheme, int? netTcpPort = null)
        {
            string portSuffix = !Uri.UriSchemeNetPipe.Equals(uriScheme) && netTcpPort > 0 ? $":{netTcpPort}" : string.Empty;
            var relativePath = GetRelativePathForEndpoint(type);
            return new Uri($"{uriScheme}://localhost{portSuffix}/{relativePath}");
        }

        public static Uri CreateServiceAddress(GarnoTroEndpointType endpointType, ZenvoRiaConfig config = null, ZenvoRiaInfo info = null)
        {
            // The port comes from the connector info first, as the binding type does, and falls
            // back to the port in the config.
            var uriScheme = GetEffectiveBindingType(config, info) == GarnoTroBindingType.NetTcp ? Uri.UriSchemeNetTcp : Uri.UriSchemeNetPipe;
            // With info.ServicePort 9000 and config port 8001, the URI uses 9000. With no info it
            // uses 8001, and with neither it has no port.
            return CreateServiceAddress(endpointType, uriScheme, info?.ServicePort ?? config?.NetTcpPort);
        }

        /// <summary>
        /// Each binding type has one name for the ZenvoRia endpoint and one shared by every other
        /// endpoint type.
        /// </summary>
        private static string GetBindingName(GarnoTroEndpointType endpointType, GarnoTroBindingType bindingType)
        {
            switch (bindingType)
            {
                case GarnoTroBindingType.NetTcp:
                {
                    switch (endpointType)
                    {
                        case GarnoTroEndpointType.ZenvoRia:
                            return "ZenvoRiaNetTcpBinding";
                        default:
                            return "Share3DPreviewUploadWrapperNetTcpBinding";
                    }
                }
                case GarnoTroBindingType.NetNamedPipe:
                {
                    switch (endpointType)
                    {
                        case GarnoTroEndpointType.ZenvoRia:
                            return "FileTransferNetNamedPipeBinding";
                        default:
                            return "Share3DPreviewUploadWrapperNetNamedPipeBinding";
                    }
                }
                default:
                    throw new InvalidOperationException($"The bindingType has an unexpected value: {bindingType}");
            }
        }

       /// <summary>
       /// Any endpoint type other than the two listed maps to the bare "ZenvoRia/" path.
       /// </summary>
       private static string GetRelativePathForEndpoint(GarnoTroEndpointType type)
       {
           switch (type)
           {
               case GarnoTroEndpointType.ZenvoRia:
                   return "ZenvoRia/Transfer";
               case GarnoTroEndpointType.Share3DPreview:
                   return "ZenvoRia/Share3DPreview";
               default:
                   return "ZenvoRia/";
           }
       }

        /// <summary>
        /// For example, with info null and a config whose DesiredBindingType is null, running on
        /// Linux, the result is NetTcp.
        /// </summary>
        private static GarnoTroBindingType GetEffectiveBindingType(ZenvoRiaConfig config, ZenvoRiaInfo info)
        {
            return info?.BindingType ?? config?.EffectiveBindingType ?? DefaultServiceBindingType;
        }
    }
}
