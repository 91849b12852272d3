using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    /// <summary>
    /// Serialized via data contract. A new history starts with an empty States list.
    /// </summary>
    [DataContract]
    public class CaseStateHistory 
    {
        public CaseStateHistory()
        {
            States = new List<CaseStateUpdate>();
        }

        [DataMember(Name = "States")]
        public List<CaseStateUpdate> States { get; set; }
    }
}
