/*
 * Groups a process with its path and process id.
 */
using System.Diagnostics;

namespace zenvoRia.Common.Model
{
    public class RunningConnectorInstance
    {
        public string Path { get; set; }
        public int ProcessId { get; set; }
        public Process Process { get; set; }
    }
}
