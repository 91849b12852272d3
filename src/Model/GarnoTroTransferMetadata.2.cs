using log4net;
using log4net.Config;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using zenvoRia.Common;
using DentalConfig;
using DentalConfig.Utils;

namespace zenvoRia.Common.Model
{
    /// <summary>
    /// Unset means "derive from content", see the MessageDirection property.
    /// </summary>
    public enum MessageDirection
    { 
        Unset,
        Incoming,
        Outgoing
    }

    /// <summary>
    /// Both private constructors exist only so XmlSerializer can create instances; code outside
    /// uses the Create factories.
    /// </summary>
    [welnodor.GenerateXmlSerializerIncludeAttribute()]
    public class GarnoTroTransferMetadata
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(GarnoTroTransferMetadata));
        private MessageDirection _messageDirection = MessageDirection.Unset;

        /// <summary>
        /// The date must follow a dash and be 17 digits (seconds plus milliseconds) or 14 digits;
        /// e.g. "P1-20240315093012123.meta" yields "20240315093012123".
        /// </summary>
        private const string dateRegexStr = @"-(?<date>([2-9][0-9]{3})((0[1-9])|(1[0-2]))((0[1-9])|([1-3][0-9]))((0[0-9])|(1[0-9])|(2[0-3]))([0-5][0-9])([0-5][0-9])([0-9][0-9][0-9])?)(-)?";
        private static readonly Regex _dateRegex = new Regex(dateRegexStr, RegexOptions.Compiled);
        public const string CreationDateFormat = "yyyyMMddHHmmssfff";

        public ReturnInfo ReturnInfo { get; set; }

        /// <summary>
        /// XmlSerializer checks a matching Specified property, so ReturnInfo is written only when
        /// it is not null.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool ReturnInfoSpecified
        {
            get
            {
                return ReturnInfo != null;
            }
        }

         public CaseImportInfo ImportInfo { get; set; }

         public CaseStateMessageInfo CaseStateMessageInfo { get; set; } // case state message info

         public Share3DPreviewUploadCompletedMetadata Share3DPreviewUploadCompletedMetadata { get; set; }

        /// <summary>
        /// Same pattern as ReturnInfoSpecified: ImportInfo is omitted from the XML when null.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool ImportInfoSpecified
        {
            get { return ImportInfo != null; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public bool IsResponse { get; set; } // new conversation or some respons to a case(conversation)

        [System.Xml.Serialization.XmlAttribute]
        public Guid ThreadGUID { get; set; }

        public MessageDirection MessageDirection
        {
            get
            {
                if (_messageDirection == MessageDirection.Unset)
                {
                    // Without an explicit direction, metadata carrying return info or a 3D preview
                    // upload counts as outgoing; everything else counts as incoming.
                    return this.ReturnInfo != null || this.Share3DPreviewUploadCompletedMetadata != null
                                   ? MessageDirection.Outgoing
                                   : MessageDirection.Incoming;
                }

                return _messageDirection;
            }
            set { _messageDirection = value; }
        }

        private static object _dataTimeLockObject = new object();

        // Code Smell: We should not rely on the fact, that this method
        // is called fast enough, that the time calculated is different.
        // if we wait long enough, the code will Always produce the same time
        // exception the wait happens anyway in the current flow, so we can use that fact safely for now
        private static DateTime GetDateTimeUtc()
        {
            DateTime dt = DateTime.MinValue;
            lock (_dataTimeLockObject)
            {
                // The sleep inside the lock spaces calls at least 2 ms apart, so consecutive
                // objects get distinct millisecond stamps and thus distinct file names.
                Thread.Sleep(2); // just to make sure no race condition
                dt = DateTime.UtcNow;
            }
            return dt;
        }

        // for loading from file
        private GarnoTroTransferMetadata()
        {
        }

        /// <summary>
        /// Not serialized; set only by Load and Save, so it is null on newly created instances.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string FullFileName { get; internal set; }

        /// <summary>
        /// Not serialized; the date lives in the file name instead and is recovered by Load.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DateTime CreationDateUtc { get; protected set; }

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
            var format = CreationDateFormat;
            // AssumeUniversal with AdjustToUniversal keeps the parsed value in UTC, matching the
            // value written by Save.
            return DateTime.TryParseExact(dateStr, format, CultureInfo.InvariantCulture,
                                          DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal,
                                          out creationDate);
        }

        /// <summary>
        /// The format sorts lexically in time order, e.g. 2024-03-15 09:30:12.123 becomes
        /// "20240315093012123".
        /// </summary>
        public static string GetDateAsSortableString()
        {
            return GetDateAsSortableString(DateTime.UtcNow);
        }

        public static string GetDateAsSortableString(DateTime dt)
        {
            return dt.ToString(CreationDateFormat, CultureInfo.InvariantCulture);
        }

        public static GarnoTroTransferMetadata CreateConversation(CaseImportInfo importInfo)
        {
            return new GarnoTroTransferMetadata()
            {
                IsResponse = false,
                CreationDateUtc = GetDateTimeUtc(),
                ThreadGUID = Guid.NewGuid(),
                ImportInfo = importInfo,
                MessageDirection = MessageDirection.Incoming
            };
        }

        public static GarnoTroTransferMetadata CreateResponse(Guid threadGuid)
        {
            return new GarnoTroTransferMetadata()
            {
                IsResponse = true,
                ThreadGUID = threadGuid,
                CreationDateUtc = GetDateTimeUtc()
            };
        }

        /// <summary>
        /// csmi must not be null, since its time is read right away.
        /// </summary>
        public static GarnoTroTransferMetadata CreateCaseStateMessageResponse(Guid threadGuid, CaseStateMessageInfo csmi)        
        {
            return new GarnoTroTransferMetadata()
            {
                IsResponse = true,
                ThreadGUID = threadGuid,
                CaseStateMessageInfo = csmi,
                // individual notes and other case updates carry their own
                // CreationDateUtc, taken from the case state message time
                CreationDateUtc = csmi.CaseStateMessageTime
            };
        }

        public static GarnoTroTransferMetadata Load(string fullFileName)
        {
            // Relative paths are rejected so the result never depends on the current directory.
            if (!Path.IsPathRooted(fullFileName))
                throw new ArgumentException("fileName must be rooted");

            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(GarnoTroTransferMetadata));

            GarnoTroTransferMetadata md = null;    // bad code smell, but that's how it's implemented, nut fixable here without change to interface

            bool success = false;
            int tries = 0;
            List<Exception> exceptions = new List<Exception>();
            // Up to 5 attempts 200 ms apart, to ride out a file still being written or locked by
            // another process.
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

            // After all tries fail, every collected exception is logged and null is returned
            // instead of throwing, so callers must check for null.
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
            var dt = DateTime.MinValue;
            // A name without a parsable date falls back to the load time, so such files sort as
            // newest.
            if (!TryExtractCreationDate(fileName, out dt))
                dt = DateTime.UtcNow;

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
                Debugger.Break();
            }

            OpResult<string> res = new OpResult<string>();

            string fullFileName = null;

            try
            {
                // Name is "{projectId}-{yyyyMMddHHmmssfff}{extension}", which
                // TryExtractCreationDate can parse back on load.
                fullFileName = FileUtil.JoinPaths(targetDir,
                                    string.Format(
                                        "{0}-{1}{2}",
                                        projectId,
                                        GetDateAsSortableString(this.CreationDateUtc),
                                        KnownGarnoTroExtensions.garnoTroMetaExtension));

                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(GarnoTroTransferMetadata));
                // File.Create overwrites an existing file with the same name.
                using (var fileOutputStream = File.Create(fullFileName))
                    serializer.Serialize(fileOutputStream, this);

                this.FullFileName = fullFileName;
                res = OpResult.FromSuccess(fullFileName);
            }
            catch (Exception exc)
            {
                // Errors are returned, not thrown; fullFileName is null in the message if building
                // the path failed.
                return OpResult.FromError<string>
                       (new Exception(string.Format("An error occurred why storing transfer" +
                                                    "metadata to file {0}", fullFileName), exc));
            }
            return res;
        }
    }
}
