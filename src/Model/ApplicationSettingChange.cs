/*
 * Carries one setting change over a data contract: the setting's name and its value already
 * serialized to a string.
 */
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model;

[DataContract(Name = "ApplicationSettingChange", Namespace = "zenvoRia.Common")]
public class ApplicationSettingChange
{
    [DataMember(Name = "SettingName")] public string SettingName { get; set; }

    [DataMember(Name = "SerializedValue")] public string SerializedValue { get; set; }
}
