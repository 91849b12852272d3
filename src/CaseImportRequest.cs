using System.Runtime.Serialization;

namespace zenvoRia.Common
{
    /// <summary>
    /// Contract name, namespace and member names are set explicitly, so renaming the class or its
    /// properties keeps the wire format. Changing these strings breaks peers using the old
    /// contract. All members are optional strings, none is validated here, and unset members arrive
    /// as null.
    /// </summary>
    [DataContract(Name = "CaseImportRequest", Namespace = "zenvoRia.Common")]
    public class CaseImportRequest
    {
        /// <summary>
        /// RxId associated with the order. CaseId or order number should be specified.
        /// </summary>
        [DataMember(Name = "RxId")]
        public string? RxId { get; set; }

        /// <summary>
        /// CaseId for the order. RxId or order number should be specified.
        /// </summary>
        [DataMember(Name = "CaseId")]
        public string? CaseId { get; set; }
        
        /// <summary>
        /// Directory where the downloaded order is stored.
        /// </summary>
        [DataMember(Name = "DownloadDirectory")]
        public string? DownloadDirectory { get; set; }

        /// <summary>
        /// Third party session ID assigned to the 3rd party.
        /// </summary>
        [DataMember(Name = "ThirdPartySessionId")]
        public string? ThirdPartySessionId { get; set; }

        /// <summary>
        /// Third party access token to access 3D case APIs.
        /// </summary>
        [DataMember(Name = "ThirdPartyAccessToken")]
        public string? ThirdPartyAccessToken { get; set; }

        /// <summary>
        /// Session manager URL to access session manager APIs.
        /// </summary>
        [DataMember(Name = "SessionManagerUrl")]
        public string? SessionManagerUrl { get; set; }

        /// <summary>
        /// Discovery API URL to access discovery APIs.
        /// </summary>
        [DataMember(Name = "DiscoveryApiUrl")]
        public string? DiscoveryApiUrl { get; set; }

        /// <summary>
        /// Email address of the user who is importing the case.
        /// </summary>
        [DataMember(Name = "UserMail")]
        public string? UserMail { get; set; }
    }
}
