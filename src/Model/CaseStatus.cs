/*
 * Case states, from Pending through downloading to failure outcomes like NotFound.
 */
namespace zenvoRia.Common.Model
{
    public enum CaseStatus
    {
        Pending,
        Downloading,
        Downloaded,
        NotFound,
        Error,
        ManualDownloadPending,
        NetworkIssue
    }
}
