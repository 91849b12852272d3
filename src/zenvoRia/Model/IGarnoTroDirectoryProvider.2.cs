using zenvoRia.Common;
using System.Collections.Generic;

namespace zenvoRia.Model
{
    /// <summary>
    /// Supplies the folders the connector reads and writes; GetAllDirectories lists them together.
    /// </summary>
    public interface IGarnoTroDirectoryProvider
    {
        string garnoTroDownloadDir { get; }

        string garnoTroDownloadTempDir { get; }

        string garnoTroDownloadTempDirDPMS { get; }

        string garnoTroConfigDir { get; }

        string garnoTroRtmDebugDir { get; }

        string garnoTroBannerNotificationDir { get; }

        List<string> GetAllDirectories();

        /// <summary>
        /// The temp download folder depends on whether the connector runs in Lab or Chairside mode.
        /// </summary>
        string GetDownloadTempDir(ConnectorMode connectorMode);

        string GetDownloadTempDirMeta(ConnectorMode connectorMode);

        string GetDownloadTempDirTemp(ConnectorMode connectorMode);
    }
}
