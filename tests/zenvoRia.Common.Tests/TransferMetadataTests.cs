/*
 * Tests GarnoTroTransferMetadata and its factory. They create conversation and response messages,
 * save them to a temporary folder under a prefix and a timestamp, and load them back. They check
 * the member values, the dates, the derived MessageDirection and the failure results.
 */
using System;
using System.IO;
using Welnodor.ThirdPartyConnector.Common.Model;
using Xunit;
using zenvoRia.Common.Model;

namespace zenvoRia.Common.Tests
{
    /// <summary>
    /// The transfer metadata of a case conversation, created, saved and loaded.
    /// </summary>
    public class TransferMetadataTests : IDisposable
    {
        private readonly string _directory = Directory.CreateTempSubdirectory("zenvoRiaTests").FullName;

        public void Dispose()
        {
            Directory.Delete(_directory, true);
        }

        [Fact]
        public void SavedMetadataLoadsBackWithItsMembersAndDate()
        {
            var import = new CaseImportInfo { CaseId = "case-1", ConnectorMode = ConnectorMode.Chairside, GarnoTroUserLoggedIn = new GarnoTroUser { UserId = "u1" } };
            var conversation = GarnoTroTransferMetadataFactory.CreateConversation(import);

            // Save returns a result with Success and the full path of the written file.
            var saved = conversation.Save(_directory, "P1");

            Assert.True(saved.Success);
            // The file name is the prefix, a dash and CreationDateUtc down to milliseconds,
            // followed by the .garnoTroMeta extension.
            var expectedName = $"P1-{conversation.CreationDateUtc:yyyyMMddHHmmssfff}.garnoTroMeta";
            Assert.Equal(Path.Join(_directory, expectedName), saved.Result);
            var loaded = GarnoTroTransferMetadata.Load(saved.Result);
            Assert.Equal(conversation.ThreadGUID, loaded.ThreadGUID);
            Assert.Equal(MessageDirection.ToPartner, loaded.MessageDirection);
            Assert.Equal(("case-1", ConnectorMode.Chairside, "u1"), (loaded.ImportInfo.CaseId, loaded.ImportInfo.ConnectorMode, loaded.ImportInfo.GarnoTroUserLoggedIn.UserId));
            // The loaded date is cut to whole milliseconds. For example, 123.4567 ms in ticks
            // loses its 4567-tick remainder, leaving exactly 123 ms. Kind comes back as Utc.
            Assert.Equal(conversation.CreationDateUtc.AddTicks(-(conversation.CreationDateUtc.Ticks % TimeSpan.TicksPerMillisecond)), loaded.CreationDateUtc);
            Assert.Equal(DateTimeKind.Utc, loaded.CreationDateUtc.Kind);
            Assert.Equal(saved.Result, loaded.FullFileName);

            var time = new DateTime(2024, 3, 15, 9, 30, 12, 123, DateTimeKind.Utc);
            // A case-state response takes its CreationDateUtc from CaseStateMessageTime, so the
            // file name reads P1-20240315093012123.
            var message = GarnoTroTransferMetadataFactory.CreateCaseStateMessageResponse(conversation.ThreadGUID, new CaseStateMessageInfo { CaseState = "Shipped", CaseStateMessageTime = time });
            var reloaded = GarnoTroTransferMetadata.Load(message.Save(_directory, "P1").Result);
            Assert.True(reloaded.IsResponse);
            Assert.Equal("Shipped", reloaded.CaseStateMessageInfo.CaseState);
            Assert.Equal(time, reloaded.CreationDateUtc);
            Assert.EndsWith("P1-20240315093012123.garnoTroMeta", reloaded.FullFileName);
        }

        [Fact]
        public void MessageDirectionIsDerivedUnlessSet()
        {
            var response = GarnoTroTransferMetadataFactory.CreateResponse(Guid.NewGuid());
            Assert.True(response.IsResponse);
            // A bare response reports New.
            Assert.Equal(MessageDirection.New, response.MessageDirection);

            response.ReturnInfo = new ReturnInfo("damaged", "notes");
            // Setting ReturnInfo, or upload-completed metadata, changes the derived direction to
            // Response.
            Assert.Equal(MessageDirection.Response, response.MessageDirection);

            response.ReturnInfo = null;
            response.Share3DPreviewUploadCompletedMetadata = new Share3DPreviewUploadCompletedMetadata();
            Assert.Equal(MessageDirection.Response, response.MessageDirection);

            // A direction set explicitly wins over the derived one.
            response.MessageDirection = MessageDirection.ToPartner;
            Assert.Equal(MessageDirection.ToPartner, response.MessageDirection);
        }

        [Fact]
        public void LoadRefusesRelativePathsAndUnreadableFiles()
        {
            // A relative path throws ArgumentException.
            Assert.Throws<ArgumentException>(() => GarnoTroTransferMetadata.Load("P1-20240315093012123.garnoTroMeta"));

            var broken = Path.Join(_directory, "P1-20240315093012123.garnoTroMeta");
            File.WriteAllText(broken, "not xml");
            // A file that does not parse loads as null rather than throwing.
            Assert.Null(GarnoTroTransferMetadata.Load(broken));

            // Saving into a folder that does not exist gives an unsuccessful result.
            Assert.False(GarnoTroTransferMetadataFactory.CreateResponse(Guid.NewGuid()).Save(Path.Join(_directory, "missing"), "P1").Success);
        }
    }
}
