// Plain stand-in for System.ServiceModel.NetNamedPipeBinding: its package is not served, and named
// pipes are a Windows transport. It holds the settings that a caller gives it; it opens no channel.
using System.ServiceModel.Channels;
using System.Xml;

namespace System.ServiceModel
{
    public class NetNamedPipeBinding : Binding
    {
        public TransferMode TransferMode { get; set; }
        public int MaxBufferSize { get; set; }
        public long MaxBufferPoolSize { get; set; }
        public long MaxReceivedMessageSize { get; set; }
        public XmlDictionaryReaderQuotas ReaderQuotas { get; set; } = new XmlDictionaryReaderQuotas();

        public override string Scheme => Uri.UriSchemeNetPipe;

        public override BindingElementCollection CreateBindingElements()
        {
            throw new PlatformNotSupportedException("The named-pipe transport is not available here.");
        }
    }
}
