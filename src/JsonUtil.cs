/*
 * Helpers over System.Text.Json for reading typed properties from a JsonElement and for parsing
 * strings or files into objects. GetProperty throws JsonException on bad input, PropertyOrDefault
 * turns that into default, and the Try methods match names case-insensitively and report any
 * failure as false.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text.Json;

namespace zenvoRia.Common
{
    public static class JsonUtil
    {
        /// <summary>
        /// Shared by the Try methods, so a JSON key "name" also fills a property "Name".
        /// </summary>
        private static readonly JsonSerializerOptions _jsonOptions = new()
        {
            PropertyNameCaseInsensitive = true
        };

        public static T? PropertyOrDefault<T>(this JsonElement elem, string propertyName)
        {
            try
            {
                // Only JsonException is caught: a non-object element, a missing property or a
                // value that won't deserialize to T all yield default, e.g. null for a reference T
                // or 0 for int.
                return elem.GetProperty<T>( propertyName );
            }
            catch (JsonException)
            {
                return default;
            }
        }

        public static T? GetProperty<T>(this JsonElement elem, string propertyName)
        {
            if (elem.ValueKind != JsonValueKind.Object)
                throw new JsonException($"property \"{propertyName}\" is not of type {JsonValueKind.Object}");

            // Matching here is case-sensitive, unlike the Try methods, since TryGetProperty and
            // the default serializer options are used.
            if (elem.TryGetProperty(propertyName, out var result))
                return JsonSerializer.Deserialize<T>(result);

            throw new JsonException($"property \"{propertyName}\" does not exist in the provided json");
        }

        public static JsonElement ToJsonElement(this string source)
        {
            return JsonDocument.Parse( source ).RootElement;
        }

        public static bool TryLoadFromFileCaseInsensitive<TResult>(string filePath, out TResult? resultObj)
        {
            resultObj = default(TResult);
            if (!File.Exists(filePath))
            {
                // File doesn't exist
                return false;
            }

            try
            {
                using (var stream = File.OpenRead(filePath))
                {
                    resultObj = JsonSerializer.Deserialize<TResult>(stream, _jsonOptions);
                    // A file holding the JSON literal null deserializes to null and counts as
                    // failure.
                    if (resultObj == null)
                    {
                        return false;
                    }

                }
                // Successfully loaded and parsed
                return true;
            }
            catch (Exception)
            {
                // Possible errors: IO error, invalid JSON, wrong type
                return false;
            }
        }

        public static bool TryParseCaseInsensitive<TResult>(JsonElement jsonElement, [NotNullWhen(true)] out TResult? resultObj)
        {
            // Parses the element's text again, so the same case-insensitive options apply.
            return TryParseCaseInsensitive<TResult>(jsonElement.ToString(), out resultObj);
        }

        public static bool TryParseCaseInsensitive<TResult>(string plainTextResponse, [NotNullWhen(true)] out TResult? resultObj)
        {
            try
            {
                resultObj = JsonSerializer.Deserialize<TResult>(plainTextResponse, _jsonOptions);

                if(resultObj == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                resultObj = default(TResult);
                return false;
            }
        }
    }
}
