/*
 * JSON model naming one function by key, as listed in FunctionsDisabled.
 */
using System.Text.Json.Serialization;

namespace zenvoRia.Common.Model
{
    public class FeatureDefinition
    {
        [JsonPropertyName("key")]
        public string Key { get; init; }
    }
}
