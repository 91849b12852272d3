/*
 * Describes a running connector service: its process id, name and path, the port it listens on and
 * the binding it uses.
 */
namespace zenvoRia.Common
{
    public sealed class ZenvoRiaInfo
    {
        /// <summary>
        /// Shared instance with no process id or port, an empty name and path, and a null binding
        /// type.
        /// </summary>
        public static ZenvoRiaInfo Terminated { get; } = new ZenvoRiaInfo
        {
            ProcessId = null,
            ProcessName = string.Empty,
            ProcessPath = string.Empty,
            ServicePort = null
        };

        public int? ProcessId { get; set; }
        public string ProcessName { get; set; }
        public string ProcessPath { get; set; }
        public int? ServicePort { get; set; }
        public GarnoTroBindingType? BindingType { get; set; }
    }
}
