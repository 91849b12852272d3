using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace zenvoRia.Common.Model
{
    /// <summary>
    /// Serialized as the member name text, not its number, by the converter on RangeOfFunctions.
    /// </summary>
    public enum FeatureAvailability
    {
        None,
        Limited,
        Full
    }

    public class FeatureConfiguration
    {
        [JsonPropertyName("key")]
        public string Key { get; init; }

        [JsonPropertyName("rangeOfFunctions")]
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public FeatureAvailability RangeOfFunctions { get; init; }

        /// <summary>
        /// Left out of the JSON when null; an empty list is still written.
        /// </summary>
        [JsonPropertyName("functionsDisabled")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public List<FeatureDefinition> FunctionsDisabled { get; init; }
    }

    public class FeatureDefinition
    {
        [JsonPropertyName("key")]
        public string Key { get; init; }
    }
}
