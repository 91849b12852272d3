/*
 * Unit tests for model helpers and utilities. They cover file hashing in the preview metadata, the
 * update-case-state builder, reading a user from an access token, the JsonUtil extensions, and
 * copying an ICaseInfo into an OrderInfo. Each test sets up its own temporary files and deletes
 * them at the end.
 */
using System;
using System.IO;
using System.Text;
using System.Text.Json;
using Xunit;
using zenvoRia.Common.Model;

namespace zenvoRia.Common.Tests
{
    public class HelperTests
    {
        [Fact]
        public void PreviewMetadataHashesRealFilesAndRefusesMissingOnes()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "abc");
            var metadata = new Share3DPreviewUploadCompletedMetadata();

            // The same path may be added as both a result file and an origin file; each goes into
            // its own list.
            Assert.True(metadata.AddResultFile(file).Success);
            Assert.True(metadata.AddOriginFile(file).Success);
            // A missing file returns an unsuccessful result holding a FileNotFoundException, and
            // it is not added to Files, which stays at one entry.
            var missing = metadata.AddResultFile(file + ".missing");

            // The expected value is the hex digest of the file's three-byte content "abc".
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", Assert.Single(metadata.Files).Hash);
            Assert.Equal(file, Assert.Single(metadata.OriginFiles).Name);
            Assert.False(missing.Success);
            Assert.IsType<FileNotFoundException>(Assert.Single(missing.Errors));
            File.Delete(file);
        }

        [Fact]
        public void UpdateCaseStateRequestBuilderKeepsOneIdAndSkipsBlankAssets()
        {
            var builder = new UpdateCaseStateRequestBuilder();
            // A blank asset revision is ignored, and RelatedAssets stays null rather than becoming
            // an empty list.
            Assert.Null(builder.WithRelatedAsset(" ").Build().RelatedAssets);

            var request = builder.WithRelatedAsset("rev-1").Build();

            Assert.Equal("rev-1", Assert.Single(request.RelatedAssets).Revision);
            // Repeated Build calls on one builder keep the same CaseStateMessageId, a GUID string.
            // A new builder gets a different one.
            Assert.Equal(request.CaseStateMessageId, builder.Build().CaseStateMessageId);
            Assert.True(Guid.TryParse(request.CaseStateMessageId, out _));
            Assert.NotEqual(request.CaseStateMessageId, new UpdateCaseStateRequestBuilder().Build().CaseStateMessageId);
        }

        private static string Token(string payload)
        {
            // Base64url encoding: padding is stripped, '+' becomes '-' and '/' becomes '_'. The
            // token is header.payload with an empty signature after the final dot.
            static string Encode(string json) => Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            return Encode("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." + Encode(payload) + ".";
        }

        [Fact]
        public void AccessTokenGivesEmailThenSubjectElseNull()
        {
            // The email claim wins when present. With only sub, the subject is returned. Text that
            // is not a token, or null, gives null rather than an exception.
            Assert.Equal("a@b.example", AccessTokenHelper.GetUserEmailFromAccessToken(Token("{\"sub\":\"user-1\",\"email\":\"a@b.example\"}")));
            Assert.Equal("user-1", AccessTokenHelper.GetUserEmailFromAccessToken(Token("{\"sub\":\"user-1\"}")));
            Assert.Null(AccessTokenHelper.GetUserEmailFromAccessToken("not-a-token"));
            Assert.Null(AccessTokenHelper.GetUserEmailFromAccessToken(null));
        }

        private sealed class Sample
        {
            public string Name { get; set; }
        }

        [Fact]
        public void JsonUtilReadsPropertiesAndParsesCaseInsensitively()
        {
            var element = "{\"count\":3,\"name\":\"x\"}".ToJsonElement();

            // GetProperty matches names case-sensitively; the error test shows "Count" throws a
            // JsonException.
            Assert.Equal(3, element.GetProperty<int>("count"));
            // TryParseCaseInsensitive maps "NAME" onto the Name property.
            Assert.True(JsonUtil.TryParseCaseInsensitive("{\"NAME\":\"y\"}".ToJsonElement(), out Sample sample));
            Assert.Equal("y", sample.Name);
        }

        [Fact]
        public void JsonUtilErrorPaths()
        {
            var element = "{\"count\":3}".ToJsonElement();
            Assert.Throws<JsonException>(() => element.GetProperty<int>("Count"));
            // A root that is an array rather than an object also throws a JsonException.
            Assert.Throws<JsonException>(() => "[1]".ToJsonElement().GetProperty<int>("count"));
            // PropertyOrDefault returns default(T) for a missing property. It does the same for
            // one that cannot convert to T: 3 read as Sample gives null.
            Assert.Equal(0, element.PropertyOrDefault<int>("missing"));
            Assert.Null(element.PropertyOrDefault<Sample>("count"));
            // A JSON null and truncated text both give false.
            Assert.False(JsonUtil.TryParseCaseInsensitive("null", out Sample _));
            Assert.False(JsonUtil.TryParseCaseInsensitive("{", out Sample _));

            var file = Path.GetTempFileName();
            File.WriteAllText(file, "{\"name\":\"z\"}");
            Assert.True(JsonUtil.TryLoadFromFileCaseInsensitive(file, out Sample loaded));
            Assert.Equal("z", loaded.Name);
            File.WriteAllText(file, "not json");
            // TryLoadFromFileCaseInsensitive returns false for unparseable content, and also for a
            // file that no longer exists.
            Assert.False(JsonUtil.TryLoadFromFileCaseInsensitive(file, out loaded));
            File.Delete(file);
            Assert.False(JsonUtil.TryLoadFromFileCaseInsensitive(file, out loaded));
        }

        /// <summary>
        /// The top-level viewer URL and GetGarnoTro3DViewerUrl both return null here, so any viewer
        /// URL an OrderInfo reports must come from Urls.
        /// </summary>
        private sealed class CaseInfo : ICaseInfo
        {
            public string OrderId => "o1";
            public string CompanyId => "c1";
            public string CompanyName => "Lab";
            public string ScanDate => "2024-01-02";
            public string PatientId => "p1";
            public string PatientName => "Pat";
            public string DoctorName => "Doc";
            public Guid RxId { get; } = Guid.NewGuid();
            public string GarnoTro3DViewerUrl => null;
            public Urls Urls { get; } = new Urls { GarnoTro3DViewerUrl = "https://viewer.example/1", IdeFileUrl = "https://ide.example/1" };
            public string GetGarnoTro3DViewerUrl() => null;
        }

        [Fact]
        public void OrderInfoCopiesACaseAndFallsBackToTheUrlsViewer()
        {
            var caseInfo = new CaseInfo();

            var order = OrderInfo.FromICaseInfo(caseInfo);

            Assert.Equal(("o1", "c1", "Lab", "p1", "Pat", "Doc", caseInfo.RxId), (order.OrderId, order.CompanyId, order.CompanyName, order.PatientId, order.PatientName, order.DoctorName, order.RxId));
            // FromICaseInfo copies Urls into a new instance rather than sharing the source object.
            Assert.NotSame(caseInfo.Urls, order.Urls);
            Assert.Equal("https://ide.example/1", order.Urls.IdeFileUrl);
            // GetGarnoTro3DViewerUrl prefers the order's own GarnoTro3DViewerUrl and falls back to
            // Urls. With both gone it returns null.
            Assert.Equal("https://viewer.example/1", order.GetGarnoTro3DViewerUrl());
            order.GarnoTro3DViewerUrl = "https://top.example/1";
            Assert.Equal("https://top.example/1", order.GetGarnoTro3DViewerUrl());
            order.Urls = null;
            order.GarnoTro3DViewerUrl = null;
            Assert.Null(order.GetGarnoTro3DViewerUrl());
        }
    }
}
