using System.Threading;
using log4net;

namespace zenvoRia.Common
{
    /// <summary>
    /// Wraps named OS mutexes that coordinate connector processes.
    /// </summary>
    public class GarnoTroMutexHandler
    {
        private static readonly ILog _logger = LogManager.GetLogger(typeof(GarnoTroMutexHandler));

        public static readonly string FileTransferMutexName = "zenvoRia.Mutex.0";
        public static readonly string OldProcessCleanupMutexName = "zenvoRia.Mutex.OldProcessCleanup";

        /// <summary>
        /// Succeeds if the mutex is taken within 1 ms. An abandoned mutex counts as taken, since
        /// its previous owner ended without releasing it.
        /// </summary>
        public static bool GetMutex(string mutexName, ref Mutex mutex)
        {
            try
            {
                _logger.Debug("Retrieving mutex " + mutexName);
                mutex = new Mutex(false, mutexName);

                if (!mutex.WaitOne(1))
                {
                    _logger.Debug("WaitOne for mutex " + mutexName + " failed");
                    return false;
                }
                _logger.Debug("WaitOne for mutex " + mutexName + " succeeded, got mutex");
            }
            catch (AbandonedMutexException)
            {
                _logger.Debug("WaitOne thrown AbandonedMutexException mutex " + mutexName + " succeeded, got mutex");
            }

            return true;
        }

        /// <summary>
        /// Always leaves the reference null, so a later GetMutex creates a fresh instance.
        /// </summary>
        public static void ReleaseMutex(ref Mutex mutex)
        {
            mutex?.Dispose();
            mutex = null;
        }
    }
}
