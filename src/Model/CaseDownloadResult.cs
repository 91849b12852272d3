/*
 * Data-contract result of a case download, reporting the case status, retry details, the directory
 * used for the download and whether a user was logged in.
 */
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model;

[DataContract(Name = "CaseDownloadResult", Namespace = "zenvoRia.Common.Model")]
public class CaseDownloadResult
{
    [DataMember(Name = "CaseStatus")] public CaseStatus CaseStatus { get; set; }

    [DataMember(Name = "Retry")] public DownloadRetry Retry { get; set; }

    [DataMember(Name = "DownloadDirectory")]
    public string DownloadDirectory { get; set; }

    [DataMember(Name = "IsUserLoggedIn")] public bool IsUserLoggedIn { get; set; }
}
