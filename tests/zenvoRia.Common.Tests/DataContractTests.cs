/*
 * Checks that model types keep their wire names. RoundTrip serializes a value with
 * DataContractSerializer, keeps the XML text for assertions and reads the same bytes back. The
 * second test checks the JSON shape of FeatureConfiguration under System.Text.Json.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Text.Json;
using Xunit;
using zenvoRia.Common.Model;

namespace zenvoRia.Common.Tests
{
    public class DataContractTests
    {
        private static (T Copy, string Xml) RoundTrip<T>(T value)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using var stream = new MemoryStream();
            // WriteObject leaves the stream at its end, so the position must be reset to 0 before
            // ReadObject, or there is nothing left to read.
            serializer.WriteObject(stream, value);
            var xml = Encoding.UTF8.GetString(stream.ToArray());
            stream.Position = 0;
            return ((T)serializer.ReadObject(stream), xml);
        }

        [Fact]
        public void WireNamesSurviveARoundTrip()
        {
            var (result, resultXml) = RoundTrip(new CloudStorageDownloadResult { FileRevision = "r7", Success = true });
            // The FileRevision property is written as the FileVersion element, inside the
            // zenvoRia.Common XML namespace.
            Assert.Contains("<FileVersion>r7</FileVersion>", resultXml);
            Assert.StartsWith("<CloudStorageDownloadResult xmlns=\"zenvoRia.Common\"", resultXml);
            Assert.Equal("r7", result.FileRevision);

            var (enablers, enablersXml) = RoundTrip(new MIDCEnablers { IsShare3DPreviewEnabled = true });
            // The element name starts with a lower-case letter, unlike the property.
            Assert.Contains("<isShare3DPreviewEnabled>true</isShare3DPreviewEnabled>", enablersXml);
            Assert.True(enablers.IsShare3DPreviewEnabled);

            var (order, orderXml) = RoundTrip(new OrderInfo { Urls = new Urls { IdeFileUrl = "u" } });
            Assert.Contains("<IDEFileUrl>u</IDEFileUrl>", orderXml);
            Assert.Equal("u", order.Urls.IdeFileUrl);

            var (fault, _) = RoundTrip(new OrderAssetsDownloadFailedFault { StatusCode = System.Net.HttpStatusCode.NotFound, ResourceName = "scan" });
            Assert.Equal((System.Net.HttpStatusCode.NotFound, "scan"), (fault.StatusCode, fault.ResourceName));

            // History is filled through a collection initializer, so it must already be non-null
            // on a new instance. It must also be non-null again after deserialization for the
            // single item to come back.
            var (download, _) = RoundTrip(new CloudStorageArchiveDownloadRequest { iTeroOrderId = 5, History = { new CloudStorageArchiveHistoryItem { FileRevision = "a" } } });
            Assert.Equal(5, download.iTeroOrderId);
            Assert.Equal("a", Assert.Single(download.History).FileRevision);
        }

        [Fact]
        public void FeatureConfigurationWritesItsEnumAsTextAndLeavesOutANullList()
        {
            var json = JsonSerializer.Serialize(new FeatureConfiguration { Key = "k", RangeOfFunctions = FeatureAvailability.Limited });
            // Names are camel-cased, and the enum is written as its name rather than its number.
            // The null FunctionsDisabled list is left out entirely.
            Assert.Equal("{\"key\":\"k\",\"rangeOfFunctions\":\"Limited\"}", json);

            // Reading accepts the enum by name and fills the disabled-functions list from an array
            // of objects.
            var read = JsonSerializer.Deserialize<FeatureConfiguration>("{\"key\":\"k\",\"rangeOfFunctions\":\"Full\",\"functionsDisabled\":[{\"key\":\"f\"}]}");
            Assert.Equal(FeatureAvailability.Full, read.RangeOfFunctions);
            Assert.Equal("f", Assert.Single(read.FunctionsDisabled).Key);
        }
    }
}
