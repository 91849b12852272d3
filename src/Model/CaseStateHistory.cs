/*
 * Wraps a data-contract list of case state updates, which starts empty when an instance is made
 * through its constructor.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract]
    public class CaseStateHistory
    {
        public CaseStateHistory()
        {
            States = new List<CaseStateUpdate>();
        }

        [DataMember(Name = "States")] public List<CaseStateUpdate> States { get; set; }
    }
}
