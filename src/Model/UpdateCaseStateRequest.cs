/*
 * Data contract for a case state update: a message id, related assets and files as type and
 * revision pairs, text notes, shipping data, and a reply target.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract]
    public class UpdateCaseStateRequest
    {
        [DataMember(Name = "CaseStateMessageId")]
        public string CaseStateMessageId { get; set; }

        [DataMember(Name = "RelatedAssets")]
        public List<CaseStateAsset> RelatedAssets { get; set; }

        [DataMember(Name = "Files")]
        public List<CaseStateAsset> Files { get; set; }

        [DataMember(Name = "Notes")]
        public List<CaseStateUpdateNote> Notes { get; set; }

        [DataMember(Name = "ShippingData")]
        public ShippingData ShippingData { get; set; }

        /// <summary>
        /// Wraps the id of the case state message this update replies to.
        /// </summary>
        [DataMember(Name = "ReplyTo")]
        public Shared3DPreviewReplyRequest ReplyTo { get; set; }
    }
}
