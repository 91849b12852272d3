/*
 * Holds the WCF naming sets, each an endpoint name with a TCP and a named-pipe binding name, for
 * several named services. Every endpoint name is the shared prefix followed by a service suffix.
 */
using Welnodor.ThirdPartyConnector.Common.Wcf;

namespace zenvoRia.Common
{
    public class GarnoTroWcfEndpointConstants
    {
        public const string ZenvoRiaEndpointBaseName = "ZenvoRia/";

        /// <summary>
        /// Endpoint names are the prefix plus a suffix, e.g. "ZenvoRia/Transfer".
        /// </summary>
        public static readonly WcfServiceNamingConfiguration ZenvoRia = new WcfServiceNamingConfiguration
        {
            EndpointName = ZenvoRiaEndpointBaseName + "Transfer",
            NetTcpBindingName = "ZenvoRiaNetTcpBinding",
            NetNamedPipeBindingName = "FileTransferNetNamedPipeBinding"
        };

        public static readonly WcfServiceNamingConfiguration Share3DPreview = new WcfServiceNamingConfiguration
        {
            EndpointName = ZenvoRiaEndpointBaseName + "Share3DPreview",
            NetTcpBindingName = "Share3DPreviewUploadWrapperNetTcpBinding",
            NetNamedPipeBindingName = "Share3DPreviewUploadWrapperNetNamedPipeBinding"
        };

        /// <summary>
        /// ExoStartApp reuses the Share3DPreview binding names, so renaming those bindings affects
        /// both endpoints.
        /// </summary>
        public static readonly WcfServiceNamingConfiguration ExoStartApp = new WcfServiceNamingConfiguration
        {
            EndpointName = ZenvoRiaEndpointBaseName + "ExoStartApp",
            NetTcpBindingName = "Share3DPreviewUploadWrapperNetTcpBinding",
            NetNamedPipeBindingName = "Share3DPreviewUploadWrapperNetNamedPipeBinding"
        };

        /// <summary>
        /// Each set is built once at type initialization, so changing the prefix constant renames
        /// all four endpoints together.
        /// </summary>
        public static readonly WcfServiceNamingConfiguration CloudStorage = new WcfServiceNamingConfiguration
        {
            EndpointName = ZenvoRiaEndpointBaseName + "CloudStorage",
            NetTcpBindingName = "ZenvoRiaCloudStorageNetTcpBinding",
            NetNamedPipeBindingName = "ZenvoRiaCloudStorageNamedPipeBinding"
        };
    }
}
