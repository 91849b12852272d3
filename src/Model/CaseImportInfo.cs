/*
 * Plain holder, without data-contract attributes, for the ids, archive names, company, connector
 * mode and logged-in user of a case being imported.
 */
namespace zenvoRia.Common.Model;

public class CaseImportInfo
{
    public string CaseId { get; set; }
    public string RxId { get; set; }
    public string CaseDataArchiveName { get; set; }
    public string CaseThumbnailArchive { get; set; }
    public string CaseIOCameraImageArchive { get; set; }
    public string CompanyId { get; set; }
    public string CompanyName { get; set; }
    public ConnectorMode ConnectorMode { get; set; }
    public GarnoTroUser GarnoTroUserLoggedIn { get; set; }
}
