/*
 * No-op implementation of the notification sender interface: every write and delete call returns
 * immediately without touching the file system.
 */
namespace zenvoRia.Common
{
    public class DisabledCrossApplicationNotificationSender : ICrossApplicationNotificationSender
    {
        public void WriteNotificationToFile(BannerNotification notification)
        {
        }

        public void DeleteNotificationFile(string notificationKey)
        {
        }

        public void DeleteAllNotificationFiles()
        {
        }
    }
}
