using log4net;

namespace zenvoRia.Common
{
    /// <summary>
    /// Where the launcher reads the connector's config and the service info that it writes.
    /// </summary>
    public interface IConnectorStorage
    {
        ZenvoRiaConfig LoadOrCreateLocalConfig(string directory = null);

        bool TryReadLocalConnectorInfo(string directory, ILog log, out ZenvoRiaInfo garnoTroServiceInfo);
    }
}
