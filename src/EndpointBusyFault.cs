/*
 * Empty data contract, so only its type carries meaning when serialized.
 */
using System.Runtime.Serialization;

namespace zenvoRia.Common
{
    [DataContract]
    public class EndpointBusyFault
    {
    }
}
