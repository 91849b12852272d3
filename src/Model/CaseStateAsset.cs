/*
 * Data contract pairing an asset type with its revision, both kept as strings, used in case state
 * update requests.
 */
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract]
    public class CaseStateAsset
    {
        [DataMember(Name = "Type")]
        public string Type { get; set; }

        [DataMember(Name = "Revision")]
        public string Revision { get; set; }
    }
}
