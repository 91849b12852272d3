/*
 * Data contract asking that a file at FileLocation be uploaded as an archive for one order, with
 * identifiers inherited from the base.
 */
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract(Name = "CloudStorageArchiveUploadRequest",
        Namespace = "zenvoRia.Common")]
    public class CloudStorageArchiveUploadRequest : CloudStorageArchiveTransferRequestBase
    {
        [DataMember(Name = "FileLocation")]
        public string FileLocation { get; set; }

        /// <summary>
        /// Uses the same data member name as the download request, so both serialize the order id
        /// under one name.
        /// </summary>
        [DataMember(Name = "iTeroOrderId")]
        public int iTeroOrderId { get; set; }
    }
}
