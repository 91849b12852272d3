/*
 * Supplies the paths for downloads, temporary downloads, configuration, debug output and banner
 * notifications. It can also return them all as one list. Per-mode temp, meta and temp-temp paths
 * are chosen by a ConnectorMode.
 */
using System.Collections.Generic;
using zenvoRia.Common;

namespace zenvoRia.Model
{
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
        /// Mode Lab or Chairside selects which set of temp directories is returned.
        /// </summary>
        string GetDownloadTempDir(ConnectorMode connectorMode);

        string GetDownloadTempDirMeta(ConnectorMode connectorMode);

        string GetDownloadTempDirTemp(ConnectorMode connectorMode);
    }
}
