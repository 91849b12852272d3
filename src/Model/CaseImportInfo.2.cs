namespace zenvoRia.Common.Model
{
    public class CaseImportInfo 
    {
        public string CaseId { get; set; }

        public string CaseDataArchiveName { get; set; }

        public string CaseThumbnailArchive { get; set; }

        public string CaseIOCameraImageArchive { get; set; }

		public string CompanyId { get; set; }

        public string CompanyName { get; set; }

        public ConnectorMode ConnectorMode { get; set; }

		public GarnoTroUser GarnoTroUserLoggedIn {get; set;}

    }

    /// <summary>
    /// Init-only properties: a user cannot be changed after construction.
    /// </summary>
    public class GarnoTroUser
    {
		public string CompanyId { get; init; }
		public string UserId { get; init; }
    }
}
