using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    /// <summary>
    /// Same members as CaseStateUpdate minus CaseStateTime and CaseState.
    /// </summary>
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

        [DataMember(Name = "ReplyTo")]
        public Shared3DPreviewReplyRequest ReplyTo { get; set; }
    }

    /// <summary>
    /// Carries back the identifier of the message created by the update.
    /// </summary>
    [DataContract]
    public class UpdateCaseStateResponse
    {
        [DataMember(Name = "CaseStateMessageId")]
        public string CaseStateMessageId { get; set; }
    }
}
