/*
 * Tells whether a download may be retried or not.
 */
namespace zenvoRia.Common.Model
{
    public enum DownloadRetry
    {
        CanRetry,
        NoRetry
    }
}
