using System;

namespace zenvoRia.Common
{
    /// <summary>
    /// The EnsureServiceProcessIsRunning deadline is an absolute DateTime, so callers add the wait
    /// to the current time.
    /// </summary>
    public interface IZenvoRiaLauncher
    {
        /// <summary>
        /// Checks if the zenvoRia service is running.
        /// If it's not running and the specified executable exists, it will be started.
        /// This method waits for the startup to complete or fail.
        /// </summary>
        /// <param name="deadline">The amount of time this method should wait after starting the process.</param>
        /// <param name="serviceInfo">Information related to the zenvoRia service.</param>
        void EnsureServiceProcessIsRunning(DateTime deadline, out ZenvoRiaInfo serviceInfo);

        bool CleanUpOtherInstances();
    }
}
