using System;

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
}
