/*
 * Data contract holding a shipment's tracking number.
 */
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract]
    public class ShippingData
    {
        [DataMember(Name = "TrackingNumber")]
        public string TrackingNumber { get; set; }
    }
}
