// Stand-in for the maker's DentalConfig library (error reporting, operation results, hashing,
// application settings and the registry editor base), which is not served. Only the members that
// zenvoRia.Common calls are here; they do the real work with .NET's own classes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Xml.Linq;
using log4net;

namespace DentalConfig
{
    public static class ErrorReporting
    {
        private static readonly ILog _logger = LogManager.GetLogger(typeof(ErrorReporting));

        public static void HandleException(Exception exception)
        {
            _logger.Error("Handled exception", exception);
        }

        public static void AddSessionEvent(string sessionEvent)
        {
            _logger.Info("Session event: " + sessionEvent);
        }
    }

    public class OpResult
    {
        public bool Success { get; private set; } = true;

        public List<Exception> Errors { get; } = new List<Exception>();

        public static OpResult FromSuccess() => new OpResult();

        public static OpResult<T> FromSuccess<T>(T result) => new OpResult<T> { Result = result };

        public static OpResult FromError(Exception error) => WithError(new OpResult(), error);

        public static OpResult<T> FromError<T>(Exception error) => WithError(new OpResult<T>(), error);

        private static TResult WithError<TResult>(TResult result, Exception error) where TResult : OpResult
        {
            result.Success = false;
            result.Errors.Add(error);
            return result;
        }
    }

    public class OpResult<T> : OpResult
    {
        public T Result { get; set; }
    }

    public static class HashUtil
    {
        /// <summary>
        /// The SHA-256 of the file's bytes as lowercase hex.
        /// </summary>
        public static OpResult<string> CreateSHA256HashFromFileContent(string filePath)
        {
            try
            {
                using var stream = File.OpenRead(filePath);
                return OpResult.FromSuccess(Convert.ToHexString(SHA256.HashData(stream)).ToLowerInvariant());
            }
            catch (Exception e)
            {
                return OpResult.FromError<string>(e);
            }
        }
    }

    public class ConfigBase
    {
        /// <summary>
        /// The environment variable that names the settings folder; a child process inherits it.
        /// </summary>
        public const string ConfigDirVariable = "DENTALCONFIG_CONFIG_DIR";

        public static ConfigBase ApplicationSettings { get; } = new ConfigBase();

        public string ConfigDir =>
            Environment.GetEnvironmentVariable(ConfigDirVariable)
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DentalConfig");
    }

    public abstract class ApplicationSettingsProviderBase
    {
        /// <summary>
        /// Reads the element named <paramref name="settingsName"/> of the XML file into the public
        /// properties and fields of <paramref name="settings"/> that its child elements name. A
        /// missing file leaves the object as it is.
        /// </summary>
        public static void LoadOrUpdateApplicationSettings(string fileName, object settings, string settingsName)
        {
            fileName = fileName.Replace('\\', Path.DirectorySeparatorChar);
            if (!File.Exists(fileName))
            {
                return;
            }

            var root = XDocument.Load(fileName).Root;
            var section = root.Name.LocalName == settingsName ? root : root.Descendants(settingsName).FirstOrDefault();
            foreach (var element in section?.Elements() ?? Enumerable.Empty<XElement>())
            {
                var member = settings.GetType().GetMember(element.Name.LocalName, BindingFlags.Public | BindingFlags.Instance).FirstOrDefault();
                if (member is PropertyInfo property && property.CanWrite)
                {
                    property.SetValue(settings, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(element.Value));
                }
                else if (member is FieldInfo field)
                {
                    field.SetValue(settings, TypeDescriptor.GetConverter(field.FieldType).ConvertFromInvariantString(element.Value));
                }
            }
        }
    }

    /// <summary>
    /// There is no registry here: the values under MainKey live in a small file of name=value lines
    /// below <see cref="StoreDirectory"/>.
    /// </summary>
    public class RegistryEditorBase
    {
        public static string StoreDirectory { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DentalConfig", "Registry");

        public string MainKey { get; protected set; }

        private string StoreFile => Path.Combine(StoreDirectory, MainKey.Replace('\\', Path.DirectorySeparatorChar) + ".values");

        protected bool? GetBoolean(string name)
        {
            return ReadValues().TryGetValue(name, out var value) && bool.TryParse(value, out var result) ? result : null;
        }

        protected void SetBoolean(string name, bool? value)
        {
            var values = ReadValues();
            if (value.HasValue)
            {
                values[name] = value.Value.ToString();
            }
            else
            {
                values.Remove(name);
            }

            Directory.CreateDirectory(Path.GetDirectoryName(StoreFile));
            File.WriteAllLines(StoreFile, values.Select(pair => pair.Key + "=" + pair.Value));
        }

        private Dictionary<string, string> ReadValues()
        {
            return File.Exists(StoreFile)
                ? File.ReadAllLines(StoreFile).Select(line => line.Split('=', 2)).Where(parts => parts.Length == 2).ToDictionary(parts => parts[0], parts => parts[1])
                : new Dictionary<string, string>();
        }
    }
}
