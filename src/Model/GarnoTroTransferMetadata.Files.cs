/*
 * Reads and writes GarnoTroTransferMetadata as XML files whose names carry the creation time. Save
 * builds the name from the project id, the UTC creation time in CreationDateFormat and the
 * metadata extension, serializes the object there and records the path. Load deserializes from a
 * rooted path with up to five attempts, then sets CreationDateUtc from the date in the file name,
 * or the current UTC time if none parses, and records the path. The date helpers share one
 * compiled regex and one format string.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using DentalConfig;
using DentalConfig.Utils;

namespace zenvoRia.Common.Model
{
    public partial class GarnoTroTransferMetadata
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(GarnoTroTransferMetadata));

        /// <summary>
        /// Requires a hyphen, then a year 2000–9999, month 01–12, day 01–39, hour 00–23, minute and
        /// second 00–59 and three optional millisecond digits, all captured as "date"; a trailing
        /// hyphen is optional.
        /// </summary>
        private const string dateRegexStr = @"-(?<date>([2-9][0-9]{3})((0[1-9])|(1[0-2]))((0[1-9])|([1-3][0-9]))((0[0-9])|(1[0-9])|(2[0-3]))([0-5][0-9])([0-5][0-9])([0-9][0-9][0-9])?)(-)?";
        private static readonly Regex _dateRegex = new Regex(dateRegexStr, RegexOptions.Compiled);
        /// <summary>
        /// Used both to write the stamp into file names and to parse it back, so the two stay in
        /// step.
        /// </summary>
        public const string CreationDateFormat = "yyyyMMddHHmmssfff";

         public CaseStateMessageInfo CaseStateMessageInfo { get; set; } // case state message info

        /// <summary>
        /// Kept out of the XML; Load and Save set it after reading or writing.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string FullFileName { get; internal set; }

        /// <summary>
        /// Returns the "date" group of the first match, or null when the name is null, empty or has
        /// no match.
        /// </summary>
        private static string ExtractCreationDateString(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return null;

            if (!_dateRegex.IsMatch(fileName))
                return null;

            var match = _dateRegex.Match(fileName);
            return match.Groups["date"].Value;
        }

        private static bool TryExtractCreationDate(string fileName, out DateTime creationDate)
        {
            creationDate = DateTime.MinValue;

            var dateStr = ExtractCreationDateString(fileName);
            if (string.IsNullOrEmpty(dateStr))
                return false;

            // Only the full 17-digit form parses against this format, so a 14-digit match still
            // returns false here.
            // AssumeUniversal with AdjustToUniversal keeps the parsed value in UTC, matching the
            // value written by Save.
            return DateTime.TryParseExact(dateStr, CreationDateFormat, CultureInfo.InvariantCulture,
                                          DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal,
                                          out creationDate);
        }

        public static string GetDateAsSortableString()
        {
            return GetDateAsSortableString(DateTime.UtcNow);
        }

        public static string GetDateAsSortableString(DateTime dt)
        {
            return dt.ToString(CreationDateFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Throws ArgumentException for a relative path before any file access.
        /// </summary>
        public static GarnoTroTransferMetadata Load(string fullFileName)
        {
            if (!Path.IsPathRooted(fullFileName))
                throw new ArgumentException("fileName must be rooted");

            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(GarnoTroTransferMetadata));

            GarnoTroTransferMetadata md = null;    // bad code smell, but that's how it's implemented, not fixable here without change to interface

            bool success = false;
            int tries = 0;
            List<Exception> exceptions = new List<Exception>();
            // Each failed attempt records its exception and waits 200 ms, so five failures cost
            // about one second before giving up.
            while (!success && tries < 5)
            {
                try
                {
                    using (var fileReadStream = File.OpenRead(fullFileName))
                    {
                        md = (GarnoTroTransferMetadata)serializer.Deserialize(fileReadStream);
                        success = true;
                    }
                }
                catch (Exception e)
                {
                    exceptions.Add(e);
                    ++tries;
                    Thread.Sleep(200);
                }
            }

            // Reached only when every attempt threw; the collected exceptions are logged only if
            // error logging is enabled, and the caller gets null.
            if (tries == 5 && !success)
            {
                if (_log.IsErrorEnabled)
                {
                    _log.ErrorFormat("GarnoTroTransferMetadata.Load: Number of tries exceeded. File {0} ", fullFileName);
                    exceptions.ForEach(e => _log.Error(e));
                }

                return null;
            }

            var fileName = Path.GetFileName(fullFileName);
            // A name without a full 17-digit stamp gets the load time as its creation date.
            if (!TryExtractCreationDate(fileName, out var dt))
                dt = DateTime.UtcNow;

            // The file-name date replaces any CreationDateUtc value read from the XML.
            md.CreationDateUtc = dt;
            md.FullFileName = fullFileName;
            return md;
        }

        // Code smell: We are returning the file name here as the Result
        // The OpResult is not the correct approach
        public OpResult<string> Save(string targetDir, string projectId)
        {
            // when screwing with clocks, it is entirely possible to serialize an object without a date
            if (DateTime.Equals(CreationDateUtc, default(DateTime)) && Debugger.IsAttached)
            {
                // Stops only under a debugger; otherwise saving continues with the default date in
                // the name.
                Debugger.Break();
            }

            string fullFileName = null;

            try
            {
                // For project id "p7" the name is "p7-" followed by the 17-digit UTC stamp and the
                // metadata extension.
                fullFileName = FileUtil.JoinPaths(targetDir,
                                    string.Format(
                                        "{0}-{1}{2}",
                                        projectId,
                                        GetDateAsSortableString(this.CreationDateUtc),
                                        KnownGarnoTroExtensions.garnoTroMetaExtension));

                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(GarnoTroTransferMetadata));
                // File.Create overwrites, so two saves with the same project id and millisecond
                // end up in one file.
                using (var fileOutputStream = File.Create(fullFileName))
                    serializer.Serialize(fileOutputStream, this);

                this.FullFileName = fullFileName;
                return OpResult.FromSuccess(fullFileName);
            }
            catch (Exception exc)
            {
                // FullFileName is left unchanged; the message path is null if building the name
                // itself failed.
                return OpResult.FromError<string>
                       (new Exception(string.Format("An error occurred why storing transfer" +
                                                    "metadata to file {0}", fullFileName), exc));
            }
        }
    }
}
