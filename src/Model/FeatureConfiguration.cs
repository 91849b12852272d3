/*
 * JSON model for one feature, read and written with System.Text.Json: its key, its range of
 * functions, and the functions disabled within it.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace zenvoRia.Common.Model
{
    public class FeatureConfiguration
    {
        [JsonPropertyName("key")]
        public string Key { get; init; }

        /// <summary>
        /// Written as the enum name, such as "Limited", and read the same way, not as a number.
        /// </summary>
        [JsonPropertyName("rangeOfFunctions")]
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public FeatureAvailability RangeOfFunctions { get; init; }

        /// <summary>
        /// Left out of written JSON when null.
        /// </summary>
        [JsonPropertyName("functionsDisabled")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public List<FeatureDefinition> FunctionsDisabled { get; init; }
    }
}
