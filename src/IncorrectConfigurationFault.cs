/*
 * Data contract naming a setting with its actual and expected values, each optional and serialized
 * as a string.
 */
using System.Runtime.Serialization;

namespace zenvoRia.Common
{
    [DataContract]
    public class IncorrectConfigurationFault
    {
        [DataMember]
        public string? SettingName { get; set; }

        [DataMember]
        public string? ActualValue { get; set; }

        [DataMember]
        public string? ExpectedValue { get; set; }
    }
}
