/*
 * Data contract carrying the case state message id that IZenvoRia.UpdateCaseStatus returns.
 */
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract]
    public class UpdateCaseStateResponse
    {
        [DataMember(Name = "CaseStateMessageId")]
        public string CaseStateMessageId { get; set; }
    }
}
