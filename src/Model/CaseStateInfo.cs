using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    /// <summary>
    /// Plain class without data contract attributes; it is carried inside GarnoTroTransferMetadata
    /// and serialized as XML there.
    /// </summary>
    public class CaseStateMessageInfo
    {
        public string RawData { get; set; }

        public string CaseState { get; set; }

        public string CaseId { get; set; }

        public DateTime CaseStateMessageTime { get; set; }

        /// <summary>
        /// Nullable because a message need not have an identifier or reply to another message.
        /// </summary>
        public Guid? CaseStateMessageId { get; set; }

        public Guid? ReplyToCaseStateMessage { get; set; }

        public string Note { get; set; }
    }

    /// <summary>
    /// The DataMember names equal the property names, so renaming a property does not change the
    /// wire format.
    /// </summary>
    [DataContract]
    public class CaseStateUpdate
    {
        [DataMember(Name = "CaseStateTime")]
        public string CaseStateTime { get; set; }

        [DataMember(Name = "CaseState")]
        public string CaseState { get; set; }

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
        /// Points at the case state message this update replies to, by its identifier.
        /// </summary>
        [DataMember(Name = "ReplyTo")]
        public Shared3DPreviewReplyRequest ReplyTo { get; set; }
    }

    /// <summary>
    /// Type and Revision are kept as strings, so no validation of their values happens here.
    /// </summary>
    [DataContract]
    public class CaseStateAsset
    {
        [DataMember(Name = "Type")]
        public string Type { get; set; }

        [DataMember(Name = "Revision")]
        public string Revision { get; set; }
    }

    [DataContract]
    public class CaseStateUpdateNote
    {
        [DataMember(Name = "Text")]
        public string Text { get; set; }
    }

    [DataContract]
    public class ShippingData
    {
        [DataMember(Name = "TrackingNumber")]
        public string TrackingNumber { get; set; }
    }

    [DataContract]
    public class Shared3DPreviewReplyRequest
    {
        [DataMember(Name = "CaseStateMessageId")]
        public string CaseStateMessageId { get; set; }
    }
}
