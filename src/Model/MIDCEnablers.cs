/*
 * Data contract of two feature switches, serialized under camelCase names: case flow management
 * and 3D preview sharing.
 */
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract]
    public class MIDCEnablers
    {
        [DataMember(Name = "isCaseFlowManagementEnabled")]
        public bool IsCaseFlowManagementEnabled { get; set; }

        [DataMember(Name = "isShare3DPreviewEnabled")]
        public bool IsShare3DPreviewEnabled { get; set; }
    }
}
