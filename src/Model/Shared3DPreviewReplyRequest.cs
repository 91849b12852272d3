/*
 * Data contract naming the case state message that an update replies to.
 */
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract]
    public class Shared3DPreviewReplyRequest
    {
        [DataMember(Name = "CaseStateMessageId")]
        public string CaseStateMessageId { get; set; }
    }
}
