using System;
using System.Text.Json;

namespace zenvoRia.Common
{
    public static class JsonUtil
    {
        // Extension methods for JsonElement
        public static T PropertyOrDefault<T>(this JsonElement elem, string propertyName)
        {
            try
            {
                return GetProperty<T>(elem, propertyName);
            }
            catch (JsonException)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Throws JsonException when the element is not an object or lacks the property. A present
        /// property whose value is JSON null yields whatever Deserialize gives for T.
        /// </summary>
        public static T GetProperty<T>(this JsonElement elem, string propertyName)
        {
            if (elem.ValueKind != JsonValueKind.Object)
            {
                throw new JsonException($"property \"{propertyName}\" is not of type {JsonValueKind.Object}");
            }
            if (elem.TryGetProperty(propertyName, out var p))
            {
                return p.Deserialize<T>();
            }
            else
            {
                throw new JsonException($"property \"{propertyName}\" does not exist in the provided json");
            }
        }

        /// <summary>
        /// Parses the whole string as one JSON document. Malformed input throws JsonException from
        /// Parse.
        /// </summary>
        public static JsonElement ToJsonElement(this string source)
        {
            return JsonDocument.Parse(source).RootElement;
        }
    }
}
