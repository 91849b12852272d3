/*
 * Carries identifier strings and two lists of file entries, result files and origin files.
 * AddResultFile and AddOriginFile both route through AddFile, which checks the file exists, hashes
 * its content with SHA-256 and appends an entry holding the path and hash. Failures come back as
 * an OpResult instead of exceptions, and a failed call leaves the list unchanged.
 */
using DentalConfig;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace zenvoRia.Common
{
    public class Share3DPreviewUploadCompletedMetadata
    {
        public Share3DPreviewUploadCompletedMetadata()
        {
            // Both lists start empty so the Add methods can append without a null check; a setter
            // can still replace them.
            Files = new List<Share3DPreviewFileInfo>();
            OriginFiles = new List<Share3DPreviewFileInfo>();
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

        private OpResult AddFile(string filePath, List<Share3DPreviewFileInfo> fileList)
        {
            try
            {
                if (!File.Exists(filePath))
                    return OpResult.FromError(new FileNotFoundException($"The file {filePath} does not exist and cannot be added.", filePath));

                // Provide hash as sha256 (it might provide another hash in the future,
                // if we should do this, we need to include e.g. HashType, HashValue)
                var hashResult = HashUtil.CreateSHA256HashFromFileContent(filePath);
                if (!hashResult.Success)
                    return OpResult.FromError(hashResult.Errors.FirstOrDefault());

                // Name stores the path exactly as passed in, not only the file name, and the entry
                // is built only after a successful hash.
                var fileInfo = new Share3DPreviewFileInfo()
                {
                    Name = filePath,
                    Hash = hashResult.Result
                };
                fileList.Add(fileInfo);

                return OpResult.FromSuccess();
            }
            catch (Exception ex)
            {
                return OpResult.FromError(ex);
            }
        }
    }
}
