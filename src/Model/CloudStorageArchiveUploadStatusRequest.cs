/*
 * Data contract asking for the status of an upload job by JobId, with request and attempt
 * identifiers inherited from the base.
 */
using System;
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract(Name = "CloudStorageArchiveUploadStatusRequest",
    Namespace = "zenvoRia.Common")]
    public class CloudStorageArchiveUploadStatusRequest : CloudStorageArchiveTransferRequestBase
    {
        [DataMember(Name = "JobId")]
        public Guid JobId { get; set; }
    }
}
