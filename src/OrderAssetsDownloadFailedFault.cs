using System.Net;
using System.Runtime.Serialization;

namespace zenvoRia.Common
{
    /// <summary>
    /// Models the case when part of the case resource files result in an error.
    /// </summary>
    [DataContract]
    public class OrderAssetsDownloadFailedFault
    {
        /// <summary>
        /// Nullable so the fault can be raised when no HTTP status is known.
        /// </summary>
        [DataMember]
        public HttpStatusCode? StatusCode { get; set; }

        [DataMember]
        public string? ResourceName { get; set; }

        [DataMember]
        public string? TraceId { get; set; }
    }
}
