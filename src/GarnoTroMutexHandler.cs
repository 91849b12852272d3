using log4net;
using System.Threading;

namespace zenvoRia.Common
{
    /// <summary>
    /// Named mutexes are shared by every process on the machine. Each name must match exactly in
    /// all coordinating processes.
    /// </summary>
    public class GarnoTroMutexHandler
    {
        public static readonly string FileTransferMutexName = "zenvoRia.Mutex.0";
        public static readonly string OldProcessCleanupMutexName = "zenvoRia.Mutex.OldProcessCleanup";

        private static readonly ILog _logger = LogManager.GetLogger(typeof(GarnoTroMutexHandler));

        /// <summary>
        /// Waits only 1 ms, so a busy mutex returns false almost at once and callers retry
        /// themselves. An abandoned mutex still grants ownership, so it counts as acquired. Each
        /// call assigns a new Mutex to the reference; a refused one is disposed and the reference left
        /// null, so the same reference can be retried.
        /// </summary>
        public static bool GetMutex(string mutexName, ref Mutex mutex)
        {
            // Aquire on named mutex
            try
            {
                _logger.Debug("Retrieving mutex " + mutexName);
                mutex = new Mutex(false, mutexName);
                var haveMutex = mutex.WaitOne(1);
                if (!haveMutex)
                {
                    _logger.Debug("WaitOne for mutex " + mutexName + " failed");
                    mutex.Dispose();
                    mutex = null;
                    return false;
                }


                _logger.Debug("WaitOne for mutex " + mutexName + " succeeded, got mutex");
                return true;
            }
            catch (AbandonedMutexException)
            {
                _logger.Debug(
                    "WaitOne thrown AbandonedMutexException mutex " + mutexName + " succeeded, got mutex");
                return true;
            }
        }

        /// <summary>
        /// Gives up the ownership that GetMutex took, on the thread that took it, before the handle
        /// is closed. Accepts a null reference and always leaves it null.
        /// </summary>
        public static void ReleaseMutex(ref Mutex mutex)
        {
            mutex?.ReleaseMutex();
            mutex?.Dispose();
            mutex = null;
        }
    }
}
