using System.Runtime.Serialization;

namespace zenvoRia.Common
{
    /// <summary>
    /// Models the case when a case was not found using the specified case ID.
    /// </summary>
    [DataContract]
    public class OrderNotFoundFault
    {
        /// <summary>
        /// The trace ID of request, for debug purpose.
        /// </summary>
        [DataMember]
        public string? TraceId { get; set; }
    }
}
