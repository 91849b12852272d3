using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    /// <summary>
    /// Lower camel case wire names differ from the property names; keep them when renaming.
    /// </summary>
    [DataContract]
    public class MIDCEnablers
    {
        [DataMember(Name = "isCaseFlowManagementEnabled")]
        public bool IsCaseFlowManagementEnabled { get; set; }

        [DataMember(Name = "isShare3DPreviewEnabled")]
        public bool IsShare3DPreviewEnabled { get; set; }
    }
}
