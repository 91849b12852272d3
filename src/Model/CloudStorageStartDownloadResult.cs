/*
 * Data contract returned when a download is started: Success, whether the target is already up to
 * date, and the JobId used for status requests.
 */
using System;
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract(Name = "CloudStorageStartDownloadResult",
        Namespace = "zenvoRia.Common")]
    public class CloudStorageStartDownloadResult
    {
        [DataMember(Name = "Success")]
        public bool Success { get; set; }

        [DataMember(Name = "IsUpToDate")]
        public bool IsUpToDate { get; set; }

        [DataMember(Name = "JobId")]
        public Guid JobId { get; set; }
    }
}
