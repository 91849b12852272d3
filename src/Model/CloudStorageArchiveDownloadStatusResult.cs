/*
 * Data contract reporting on one download job: JobId names the job, IsCompleted tells whether it
 * has finished, and Result holds the outcome.
 */
using System;
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract(Name = "CloudStorageArchiveDownloadStatusResult",
        Namespace = "zenvoRia.Common")]
    public class CloudStorageArchiveDownloadStatusResult
    {
        [DataMember(Name = "JobId")]
        public Guid JobId { get; set; }

        [DataMember(Name = "IsCompleted")]
        public bool IsCompleted { get; set; }

        /// <summary>
        /// Result carries its own Success flag, which is separate from IsCompleted.
        /// </summary>
        [DataMember(Name = "Result")]
        public CloudStorageDownloadResult Result { get; set; }
    }
}
