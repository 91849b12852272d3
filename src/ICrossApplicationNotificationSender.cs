/*
 * Writes banner notifications to files and deletes them, either one by notification key or all at
 * once.
 */
namespace zenvoRia.Common
{
    public interface ICrossApplicationNotificationSender
    {
        void WriteNotificationToFile(BannerNotification notification);
        void DeleteNotificationFile(string notificationKey);
        void DeleteAllNotificationFiles();
    }
}
