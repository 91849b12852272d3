using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using DentalConfig;
using DentalConfig.Utils;

namespace zenvoRia.Common
{
    /// <summary>
    /// Describes a finished 3D preview upload. It keeps two lists of hashed files: result files and
    /// the origin files they came from.
    /// </summary>
    public class Share3DPreviewUploadCompletedMetadata
    {
        /// <summary>
        /// Both lists start empty, never null, so the Add methods can append without checks.
        /// </summary>
        public Share3DPreviewUploadCompletedMetadata()
        {
            this.Files = new List<Share3DPreviewFileInfo>();
            this.OriginFiles = new List<Share3DPreviewFileInfo>();
        }

        public string CaseStateMessageId { get; set; }
        public string Revision { get; set; } 

        public string ProjectGUID { get; set; }

        public string DesignId { get; set; }

        public string DesignPreviewId { get; set; }

        public string CreatedDate { get; set; }

        public List<Share3DPreviewFileInfo> Files { get; set; }
        public List<Share3DPreviewFileInfo> OriginFiles { get; set; }

        public OpResult AddResultFile(string filePath)
        {
            return AddFile(filePath, Files);
        }
        public OpResult AddOriginFile(string filePath)
        {
            return AddFile(filePath, OriginFiles);
        }

        /// <summary>
        /// The whole path is stored as Name, not just the file name. Duplicate paths are not
        /// filtered, so adding the same file twice yields two entries.
        /// </summary>
        private OpResult AddFile(string filePath, List<Share3DPreviewFileInfo> fileList)
        {
            try
            {
                // Checked first so a missing file is reported as FileNotFoundException rather than
                // as a failure from the hasher.
                if (!File.Exists(filePath))
                {
                    return OpResult.FromError(new FileNotFoundException($"The file {filePath} does not exist and cannot be added.", filePath));
                }

                OpResult<string> hashResult = HashUtil.CreateSHA256HashFromFileContent(filePath);
                if (!hashResult.Success)
                {
                    return OpResult.FromSuccess(hashResult.Errors.FirstOrDefault());
                }

                // The entry is only appended after hashing has succeeded, so every listed file
                // carries a hash.
                Share3DPreviewFileInfo file = new Share3DPreviewFileInfo
                {
                    Name = filePath,
                    Hash = hashResult.Result
                };

                fileList.Add(file);
                return OpResult.FromSuccess();
            }
            catch (System.Exception e)
            {
                return OpResult.FromError(e);
            }
        }
    }
}
