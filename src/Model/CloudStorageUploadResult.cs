/*
 * Data contract for the outcome of a finished upload: the resulting revision, ETag, success flag
 * and SHA-256 checksum, all but Success as strings.
 */
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract(Name = "CloudStorageUploadResult",
        Namespace = "zenvoRia.Common")]
    public class CloudStorageUploadResult
    {
        [DataMember(Name = "Revision")]
        public string Revision { get; set; }

        [DataMember(Name = "ETag")]
        public string ETag { get; set; }

        [DataMember(Name = "Success")]
        public bool Success { get; set; }

        [DataMember(Name = "ChecksumSha256")]
        public string ChecksumSha256 { get; set; }
    }
}
