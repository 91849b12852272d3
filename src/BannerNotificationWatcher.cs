using DentalConfig;
using log4net;
using System;
using System.IO;
using System.IO.Enumeration;

namespace zenvoRia.Common
{
    /// <summary>
    /// Observes a given directory for changes in order to notify about banner notifications activities.
    /// </summary>
    public class BannerNotificationWatcher : IDisposable
    {
        private static readonly ILog _logger = log4net.LogManager.GetLogger(typeof(BannerNotificationWatcher));

        /// <summary>
        /// Raised with the file's full path. It can fire more than once for one file, since both
        /// Created and Changed raise it.
        /// </summary>
        public event EventHandler<string>? BannerNotificationReceived;
        public event EventHandler<string>? BannerNotificationRemoved;

        private FileSystemWatcher? _fileWatcher;
        /// <summary>
        /// Volatile because watcher events arrive on thread-pool threads, and those threads must
        /// see the flag as soon as Dispose sets it.
        /// </summary>
        private volatile bool _disposing;

        /// <summary>
        /// Instantiate a new <see cref="BannerNotificationWatcher"/> class instance.
        /// </summary>
        /// <param name="directory">The directory to watch for the banner notification files. Must not be null or empty.</param>
        /// <param name="watchFilter">The filter for the files to watch. Must not be null or empty.</param>
        public BannerNotificationWatcher(string directory, string watchFilter)
        {
            // Check for valid arguments.
            if (string.IsNullOrWhiteSpace(directory))
                throw new ArgumentException("The notification directory must not be null or empty.", nameof(directory));

            if (string.IsNullOrWhiteSpace(watchFilter))
                throw new ArgumentException("The notification watch filter must not be null or empty.", nameof(watchFilter));

            // A missing directory is not an error. The instance stays inert with no watcher, and
            // NotifyExistingNotifications then does nothing.
            if (!Directory.Exists(directory))
            {
                ErrorReporting.AddSessionEvent($"BannerNotificationWatcherNotStartedBecauseDirectoryNotExistant(Directory={directory})");
                return;
            }

            _fileWatcher = new FileSystemWatcher(directory, watchFilter);
            _fileWatcher.Created += ShowNotificationEvent;
            _fileWatcher.Changed += ShowNotificationEvent;
            _fileWatcher.Deleted += RemoveNotificationEvent;
            _fileWatcher.Renamed += RenameNotificationEvent;
            // Set last, so no event can fire before all four handlers are attached.
            _fileWatcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Notifies the listener about existing notification files at the time of calling.
        /// Handle this right after hooking up to the <see cref="BannerNotificationReceived"/> event.
        /// </summary>
        public void NotifyExistingNotifications()
        {
            // Don't notify once disposing has started.
            if (_disposing || _fileWatcher == null)
                return;

            var directory = _fileWatcher.Path;
            var watchFilter = _fileWatcher.Filter;

            // Check, if the directory still exists.
            if (!Directory.Exists(directory))
                return;

            try
            {
                // Collect all files that match the file pattern and notify about them.
                var files = Directory.GetFiles(directory, watchFilter);

                // Events from the running watcher can race this loop, so a listener may get the
                // same path twice.
                foreach (var file in files)
                    ShowNotificationEvent(file);
            }
            catch (Exception ex)
            {
                _logger.Error($"Could not load existing notifications from directory '{directory}'.", ex);
                ErrorReporting.AddSessionEvent($"BannerNotificationWatcherCouldNotLoadExistingNotifications(Directory={directory})");
            }
        }

        #region Watcher notification events

        private void RemoveNotificationEvent(object sender, FileSystemEventArgs e)
        {
            RemoveNotificationEvent(e.FullPath);
        }

        private void RemoveNotificationEvent(string fullPath)
        {
            if (_disposing)
                return;

            // Copy the delegate first so an unsubscribe between the null check and the call cannot
            // leave a null handler.
            var handler = BannerNotificationRemoved;
            handler?.Invoke(this, fullPath);
        }

        private void RenameNotificationEvent(object sender, RenamedEventArgs e)
        {
            // Only watcher-raised renames are handled. Each name is checked against the filter
            // separately, so with filter *.xml a rename from a.tmp to a.xml gives only an
            // addition, and the reverse gives only a removal.
            if (sender is not FileSystemWatcher watcher)
                return;

            // If notifications were renamed, handle it similar to a removal and addition.
            if (FileSystemName.MatchesSimpleExpression(watcher.Filter.AsSpan(), e.OldName.AsSpan(), ignoreCase: true))
                RemoveNotificationEvent(e.OldFullPath);

            if (FileSystemName.MatchesSimpleExpression(watcher.Filter.AsSpan(), e.Name.AsSpan(), ignoreCase: true))
                ShowNotificationEvent(e.FullPath);
        }

        private void ShowNotificationEvent(object sender, FileSystemEventArgs e)
        {
            ShowNotificationEvent(e.FullPath);
        }

        private void ShowNotificationEvent(string fileName)
        {
            if (_disposing)
                return;

            var handler = BannerNotificationReceived;
            handler?.Invoke(this, fileName);
        }

        #endregion Watcher notification events

        #region IDisposable implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposing)
                return;

            // Set before unhooking so events already in flight on other threads stop reaching
            // listeners.
            _disposing = true;

            if (disposing && _fileWatcher != null)
            {
                _fileWatcher.Created -= ShowNotificationEvent;
                _fileWatcher.Changed -= ShowNotificationEvent;
                _fileWatcher.Deleted -= RemoveNotificationEvent;
                _fileWatcher.Renamed -= RenameNotificationEvent;
                _fileWatcher.Dispose();
                _fileWatcher = null;
            }
        }

        #endregion IDisposable implementation
    }
}
