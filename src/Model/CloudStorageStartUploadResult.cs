/*
 * Data contract returned when an upload is started: Success and the JobId used for later status
 * requests.
 */
using System;
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract(Name = "CloudStorageStartUploadResult",
    Namespace = "zenvoRia.Common")]
    public class CloudStorageStartUploadResult
    {
        [DataMember(Name = "Success")]
        public bool Success { get; set; }

        [DataMember(Name = "JobId")]
        public Guid JobId { get; set; }
    }
}
