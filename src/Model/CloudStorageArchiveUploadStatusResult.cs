/*
 * Data contract reporting on one upload job: JobId names the job, IsCompleted tells whether it has
 * finished, and Result holds the outcome.
 */
using System;
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract(Name = "CloudStorageArchiveUploadStatusResult",
    Namespace = "zenvoRia.Common")]
    public class CloudStorageArchiveUploadStatusResult
    {
        [DataMember(Name = "JobId")]
        public Guid JobId { get; set; }

        [DataMember(Name = "IsCompleted")]
        public bool IsCompleted { get; set; }

        /// <summary>
        /// Result carries its own Success flag, which is separate from IsCompleted.
        /// </summary>
        [DataMember(Name = "Result")]
        public CloudStorageUploadResult Result { get; set; }
    }
}
