/*
 * Data contract asking for an archive download for one order into a given location at a given
 * revision. It inherits the request and attempt identifiers from the transfer base class.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract(Name = "CloudStorageArchiveDownloadRequest",
        Namespace = "zenvoRia.Common")]
    public class CloudStorageArchiveDownloadRequest : CloudStorageArchiveTransferRequestBase
    {
        [DataMember(Name = "iTeroOrderId")]
        public int iTeroOrderId { get; set; }

        [DataMember(Name = "DownloadLocation")]
        public string DownloadLocation { get; set; }

        [DataMember(Name = "Revision")]
        public string Revision { get; set; }

        /// <summary>
        /// The initializer runs only on normal construction: DataContractSerializer skips
        /// constructors and initializers, so a deserialized request without this member has a null
        /// list.
        /// </summary>
        [DataMember(Name = "History")]
        public List<CloudStorageArchiveHistoryItem> History { get; set; } = new List<CloudStorageArchiveHistoryItem>();
    }
}
