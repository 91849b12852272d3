/*
 * These tests drive a BannerNotificationWriter and a BannerNotificationWatcher over a fresh
 * temporary folder. The writer names each file after the notification's key plus the shared
 * extension. The watcher raises Received and Removed events carrying full paths, which the
 * handlers push into blocking collections for AwaitEvent to drain. The first test follows one file
 * through its whole life. The second checks that bad arguments throw, that writes with nothing
 * valid create no folder, and that a watcher built before its folder exists stays silent.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using Xunit;

namespace zenvoRia.Common.Tests
{
    /// <summary>
    /// Banner notification files written by one application and watched by another.
    /// </summary>
    public class BannerNotificationTests : IDisposable
    {
        private static readonly string Extension = BannerNotificationHelper.GarnoTroNotificationFileExtension;
        /// <summary>
        /// The folder is a "banners" child of a per-instance GUID folder, so Dispose can delete the
        /// GUID folder and leave nothing behind.
        /// </summary>
        private readonly string _directory = Path.Combine(Path.GetTempPath(), "zenvoRiaTests", Guid.NewGuid().ToString("N"), "banners");

        public void Dispose()
        {
            // Deletes the GUID parent recursively, not just the banners folder. Both tests end
            // with the banners folder created, so the parent exists here.
            Directory.Delete(Path.GetDirectoryName(_directory), true);
        }

        private static void AwaitEvent(BlockingCollection<string> events, string path)
        {
            var deadline = DateTime.UtcNow.AddSeconds(10);
            // The timeout is recomputed on each pass as the time left, clamped at zero, so
            // unrelated or repeated paths are skipped without stretching the total wait. For
            // example, after 3 s the next take waits at most 7 s. A false from TryTake means time
            // ran out, which ends in Assert.Fail.
            while (events.TryTake(out var received, deadline - DateTime.UtcNow > TimeSpan.Zero ? deadline - DateTime.UtcNow : TimeSpan.Zero))
            {
                if (received == path)
                {
                    return;
                }
            }
            Assert.Fail("No event for " + path);
        }

        [Fact]
        public void WrittenAndDeletedNotificationsReachTheWatcher()
        {
            var writer = new BannerNotificationWriter(_directory);
            // This write comes before the watcher exists, so only NotifyExistingNotifications can
            // report it.
            writer.WriteNotificationToFile(new BannerNotification { Key = "existing" });
            var existing = Path.Join(_directory, "existing" + Extension);
            Assert.Contains("<Key>existing</Key>", File.ReadAllText(existing));

            using var watcher = new BannerNotificationWatcher(_directory, "*" + Extension);
            var received = new BlockingCollection<string>();
            var removed = new BlockingCollection<string>();
            watcher.BannerNotificationReceived += (_, path) => received.Add(path);
            watcher.BannerNotificationRemoved += (_, path) => removed.Add(path);

            // Handlers are attached first; an event raised before the subscriptions would be lost.
            watcher.NotifyExistingNotifications();
            AwaitEvent(received, existing);

            writer.WriteNotificationToFile(new BannerNotification { Key = "outage" });
            var outage = Path.Join(_directory, "outage" + Extension);
            AwaitEvent(received, outage);

            writer.DeleteNotificationFile("outage");
            AwaitEvent(removed, outage);
            Assert.False(File.Exists(outage));

            // A file created under another extension and renamed into the pattern counts as
            // received. Renaming it back out counts as removed, even though the file still exists
            // as draft.tmp.
            var draft = Path.Join(_directory, "draft.tmp");
            File.WriteAllText(draft, "<BannerNotification />");
            var renamed = Path.Join(_directory, "draft" + Extension);
            File.Move(draft, renamed);
            AwaitEvent(received, renamed);
            File.Move(renamed, draft);
            AwaitEvent(removed, renamed);

            // Only files matching the extension are deleted. The draft.tmp file survives, as the
            // last assertion shows.
            writer.DeleteAllNotificationFiles();
            AwaitEvent(removed, existing);
            Assert.Equal(new[] { draft }, Directory.GetFiles(_directory));
        }

        [Fact]
        public void ErrorPathsWriteNothingAndLeaveAWatcherInert()
        {
            Assert.Throws<ArgumentException>(() => new BannerNotificationWriter(" "));
            Assert.Throws<ArgumentException>(() => new BannerNotificationWatcher(_directory, ""));

            var writer = new BannerNotificationWriter(_directory);
            // None of these calls throws, and none creates the folder: deleting in a missing
            // folder, deleting a missing key, writing null, and writing a blank key.
            writer.DeleteAllNotificationFiles();
            writer.DeleteNotificationFile("missing");
            writer.WriteNotificationToFile(null);
            writer.WriteNotificationToFile(new BannerNotification { Key = " " });
            Assert.False(Directory.Exists(_directory));

            using var watcher = new BannerNotificationWatcher(_directory, "*" + Extension);
            var events = 0;
            watcher.BannerNotificationReceived += (_, _) => Interlocked.Increment(ref events);
            // This write creates the folder and file. The watcher was built when the folder did
            // not exist, and it reports nothing, not even after NotifyExistingNotifications.
            writer.WriteNotificationToFile(new BannerNotification { Key = "late" });
            watcher.NotifyExistingNotifications();
            // The pause gives any late event time to arrive before the count is checked.
            Thread.Sleep(200);
            Assert.Equal(0, events);
            Assert.Single(Directory.GetFiles(_directory));

            // The disabled sender writes no file.
            new DisabledCrossApplicationNotificationSender().WriteNotificationToFile(new BannerNotification { Key = "off" });
            Assert.Single(Directory.GetFiles(_directory));
        }
    }
}
