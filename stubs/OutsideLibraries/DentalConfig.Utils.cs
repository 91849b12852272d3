// Stand-in for the maker's DentalConfig.Utils helpers (paths, XML files, the trust check of
// executables and waiting on a handle), which are not served. Only the members that
// zenvoRia.Common calls are here; they do the real work with .NET's own classes.
using System;
using System.Formats.Asn1;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace DentalConfig.Utils
{
    public static class FileUtil
    {
        public static string JoinPaths(string directory, string fileName) => Path.Join(directory, fileName);
    }

    public static class XmlHelper
    {
        public static OpResult SerializeToXml<T>(Stream stream, T value)
        {
            try
            {
                new XmlSerializer(typeof(T)).Serialize(stream, value);
                return OpResult.FromSuccess();
            }
            catch (Exception e)
            {
                return OpResult.FromError(e);
            }
        }

        public static OpResult SerializeToXml<T>(string fileName, T value)
        {
            try
            {
                using var stream = File.Create(fileName);
                return SerializeToXml(stream, value);
            }
            catch (Exception e)
            {
                return OpResult.FromError(e);
            }
        }
    }

    public static class DynamicFileRetriever
    {
        /// <summary>
        /// True only for a PE file whose embedded Authenticode signature verifies, with a signer
        /// chain that this machine trusts, and whose signed digest is the file's own image hash.
        /// </summary>
        public static bool CheckTrustedExeOrDllCertificateOnFile(string filePath)
        {
            try
            {
                var image = File.ReadAllBytes(filePath);
                if (image.Length < 0x40 || image[0] != 'M' || image[1] != 'Z')
                {
                    return false;
                }

                int peHeader = BitConverter.ToInt32(image, 0x3C);
                if (BitConverter.ToUInt32(image, peHeader) != 0x00004550)
                {
                    return false;
                }

                int optionalHeader = peHeader + 24;
                int checksum = optionalHeader + 64;
                int securityDirectory = optionalHeader + (BitConverter.ToUInt16(image, optionalHeader) == 0x20B ? 112 : 96) + 4 * 8;
                int certificateTable = BitConverter.ToInt32(image, securityDirectory);
                int certificateTableSize = BitConverter.ToInt32(image, securityDirectory + 4);
                // WIN_CERTIFICATE: length, revision, type 2 (PKCS#7 signed data), then the signature.
                if (certificateTable <= 0 || certificateTableSize < 8 || (long)certificateTable + certificateTableSize > image.Length
                    || BitConverter.ToUInt16(image, certificateTable + 6) != 2)
                {
                    return false;
                }

                var signedCms = new SignedCms();
                signedCms.Decode(image.AsSpan(certificateTable + 8, BitConverter.ToInt32(image, certificateTable) - 8).ToArray());
                signedCms.CheckSignature(verifySignatureOnly: false);

                // SpcIndirectDataContent ::= SEQUENCE { data, messageDigest DigestInfo }
                var indirectData = new AsnReader(signedCms.ContentInfo.Content, AsnEncodingRules.BER).ReadSequence();
                indirectData.ReadEncodedValue();
                var digestInfo = indirectData.ReadSequence();
                var algorithm = digestInfo.ReadSequence().ReadObjectIdentifier();
                var signedDigest = digestInfo.ReadOctetString();

                // The image hash leaves out the checksum, the security directory entry and the
                // certificate table itself.
                using var hash = IncrementalHash.CreateHash(algorithm switch
                {
                    "2.16.840.1.101.3.4.2.1" => HashAlgorithmName.SHA256,
                    "2.16.840.1.101.3.4.2.2" => HashAlgorithmName.SHA384,
                    "2.16.840.1.101.3.4.2.3" => HashAlgorithmName.SHA512,
                    _ => HashAlgorithmName.SHA1
                });
                hash.AppendData(image, 0, checksum);
                hash.AppendData(image, checksum + 4, securityDirectory - checksum - 4);
                hash.AppendData(image, securityDirectory + 8, certificateTable - securityDirectory - 8);
                hash.AppendData(image, certificateTable + certificateTableSize, image.Length - certificateTable - certificateTableSize);
                return hash.GetHashAndReset().SequenceEqual(signedDigest);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

namespace DentalConfig.Utils.Threading.Tasks
{
    public static class WaitHandleExtensions
    {
        /// <summary>
        /// Completes with true when the handle is signaled, with false when the timeout passes first.
        /// </summary>
        public static Task<bool> WaitOneAsync(this WaitHandle handle, TimeSpan timeout)
        {
            var completion = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            RegisteredWaitHandle registration = null;
            registration = ThreadPool.RegisterWaitForSingleObject(handle, (_, timedOut) =>
            {
                completion.TrySetResult(!timedOut);
            }, null, timeout, executeOnlyOnce: true);
            completion.Task.ContinueWith(_ => registration.Unregister(null), TaskScheduler.Default);
            return completion.Task;
        }
    }
}
