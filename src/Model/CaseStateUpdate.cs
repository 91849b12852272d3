/*
 * One entry of a case's state history, serialized as a data contract. Time and state are plain
 * strings, and an entry can carry related assets, files, notes, shipping data and a reply request;
 * none of the lists is created here, so each may be null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract]
    public class CaseStateUpdate
    {
        [DataMember(Name = "CaseStateTime")] public string CaseStateTime { get; set; }

        [DataMember(Name = "CaseState")] public string CaseState { get; set; }

        [DataMember(Name = "CaseStateMessageId")]
        public string CaseStateMessageId { get; set; }

        [DataMember(Name = "RelatedAssets")] public List<CaseStateAsset> RelatedAssets { get; set; }

        [DataMember(Name = "Files")] public List<CaseStateAsset> Files { get; set; }

        [DataMember(Name = "Notes")] public List<CaseStateUpdateNote> Notes { get; set; }

        [DataMember(Name = "ShippingData")] public ShippingData ShippingData { get; set; }

        [DataMember(Name = "ReplyTo")] public Shared3DPreviewReplyRequest ReplyTo { get; set; }
    }
}
