using DentalConfig.Utils;
using log4net;
using System;
using System.IO;
using System.Linq;

namespace zenvoRia.Common
{
    /// <summary>
    /// Writer for banner notification files which allows cross-application communication.
    /// </summary>
    public class BannerNotificationWriter : ICrossApplicationNotificationSender
    {
        private static readonly ILog _logger = log4net.LogManager.GetLogger(typeof(BannerNotificationWriter));

        private readonly string _directory;

        /// <summary>
        /// Initialize a new instance of the <see cref="BannerNotificationWriter"/> class.
        /// </summary>
        /// <param name="directory">The directory where the banner files are written to. Must not be null or empty.</param>
        public BannerNotificationWriter(string directory)
        {
            if (string.IsNullOrWhiteSpace(directory))
                throw new ArgumentException("The notification directory must not be null or empty.", nameof(directory));

            _directory = directory;
        }

        /// <summary>
        /// Writes the banner notification to a file within the given path.
        /// </summary>
        /// <param name="notification"></param>
        public void WriteNotificationToFile(BannerNotification notification)
        {
            if (notification == null)
            {
                _logger.Error("Notification is null. Will not write file.");
                return;
            }

            // The key becomes the file name, so an empty key would give a file named only by the
            // extension.
            if (string.IsNullOrWhiteSpace(notification.Key))
            {
                _logger.Error("Notification key is null or empty. Will not write file.");
                return;
            }

            try
            {
                // Created on demand so the first notification works without setup.
                if (!Directory.Exists(_directory))
                    Directory.CreateDirectory(_directory);

                var fullFileName = GetFullFileName(notification.Key);

                // Failures here and in the catch below are logged, never thrown, so callers get no
                // signal whether the file was written.
                var serializeResult = XmlHelper.SerializeToXml(fullFileName, notification);
                if (!serializeResult.Success)
                {
                    _logger.Error($"Could not write notification file '{fullFileName}'.", serializeResult.Errors.FirstOrDefault());
                    return;
                }

                _logger.Debug($"Created notification file '{fullFileName}'.");
            }
            catch (Exception ex)
            {
                _logger.Error($"Could not write notification file for key '{notification.Key}'.", ex);
            }
        }

        /// <summary>
        /// Deletes the banner notification file associated with the given key.
        /// </summary>
        /// <param name="notificationKey"></param>
        public void DeleteNotificationFile(string notificationKey)
        {
            // Empty keys are ignored silently; the write path never creates a file for such a key.
            if (string.IsNullOrWhiteSpace(notificationKey))
                return;

            var fullFileName = GetFullFileName(notificationKey);

            try
            {
                if (!File.Exists(fullFileName))
                {
                    // All good, the file does not exist.
                    return;
                }

                File.Delete(fullFileName);
                _logger.Debug($"Deleted notification file '{fullFileName}'.");
            }
            catch (Exception ex)
            {
                _logger.Warn($"Could not delete notification file '{notificationKey}'.", ex);
            }
        }

        /// <summary>
        /// Gets the full notification file name for the given notification key.
        /// </summary>
        private string GetFullFileName(string notificationKey)
        {
            // Example: key "outage" in directory D gives D joined with "outage" plus the
            // notification extension. Write and both deletes must use this same mapping.
            return Path.Join(_directory, $"{notificationKey}{BannerNotificationHelper.GarnoTroNotificationFileExtension}");
        }

        /// <summary>
        /// Deletes all banner notification files, which are found in the directory used for this <see cref="BannerNotificationWriter"/>.
        /// </summary>
        public void DeleteAllNotificationFiles()
        {
            if (!Directory.Exists(_directory))
            {
                _logger.Debug($"Notification directory '{_directory}' does not exist. No notifications to delete.");
                return;
            }

            string[] files;
            try
            {
                // Only files with the notification extension are taken, so other files in the
                // directory are left alone.
                files = Directory.GetFiles(_directory, $"*{BannerNotificationHelper.GarnoTroNotificationFileExtension}");
            }
            catch (Exception ex)
            {
                _logger.Warn($"Could not delete notification files from directory {_directory}. Could not get files.", ex);
                return;
            }

            foreach (var file in files)
            {
                // Each delete has its own try, so one locked file does not stop the rest.
                try
                {
                    File.Delete(file);
                    _logger.Debug($"Deleted notification file '{file}'.");
                }
                catch (Exception ex)
                {
                    _logger.Warn($"Could not delete notification file '{file}'.", ex);
                }
            }
        }
    }
}
