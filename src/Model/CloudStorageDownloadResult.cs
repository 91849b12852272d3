/*
 * Data contract for the outcome of a finished download: where the file went, whether it succeeded,
 * and its ETag, SHA-256 checksum, revision and creation time.
 */
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract(Name = "CloudStorageDownloadResult",
        Namespace = "zenvoRia.Common")]
    public class CloudStorageDownloadResult
    {
        [DataMember(Name = "DownloadLocation")]
        public string DownloadLocation { get; set; }

        [DataMember(Name = "Success")]
        public bool Success { get; set; }

        [DataMember(Name = "ETag")]
        public string ETag { get; set; }

        [DataMember(Name = "ChecksumSha256")]
        public string ChecksumSha256 { get; set; }

        /// <summary>
        /// The data member name is FileVersion while the property is FileRevision, so serialized
        /// payloads use FileVersion.
        /// </summary>
        [DataMember(Name = "FileVersion")]
        public string FileRevision { get; set; }

        /// <summary>
        /// Kept as a string, so no date format is enforced here.
        /// </summary>
        [DataMember(Name = "CreatedAtUtc")]
        public string CreatedAtUtc { get; set; }
    }
}
