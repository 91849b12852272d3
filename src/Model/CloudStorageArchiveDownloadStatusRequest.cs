/*
 * Data contract asking for the status of a download job by JobId, with request and attempt
 * identifiers inherited from the base.
 */
using System;
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract(Name = "CloudStorageArchiveDownloadStatusRequest",
        Namespace = "zenvoRia.Common")]
    public class CloudStorageArchiveDownloadStatusRequest : CloudStorageArchiveTransferRequestBase
    {
        [DataMember(Name = "JobId")]
        public Guid JobId { get; set; }
    }
}
