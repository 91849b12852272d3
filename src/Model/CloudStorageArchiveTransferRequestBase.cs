/*
 * Base data contract for the archive transfer requests and status requests, giving each a request
 * identifier and a separate attempt identifier.
 */
using System;
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract(Name = "CloudStorageArchiveTransferRequestBase",
    Namespace = "zenvoRia.Common")]
    public class CloudStorageArchiveTransferRequestBase
    {
        [DataMember(Name = "RequestUuid")]
        public Guid RequestUuid { get; set; }

        [DataMember(Name = "AttemptUuid")]
        public Guid AttemptUuid { get; set; }
    }
}
