/*
 * Data contract for one entry in a download request's History list, holding a single file revision
 * string.
 */
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract(Name = "CloudStorageArchiveHistoryItem", 
        Namespace = "zenvoRia.Common")]
    public class CloudStorageArchiveHistoryItem
    {
        [DataMember(Name = "FileRevision")]
        public string FileRevision { get; set; }
    }
}
