/*
 * Data contract holding one free-text note for a case state update.
 */
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract]
    public class CaseStateUpdateNote
    {
        [DataMember(Name = "Text")]
        public string Text { get; set; }
    }
}
