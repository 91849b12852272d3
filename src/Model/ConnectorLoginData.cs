/*
 * Data contract carrying third-party login details: an access token, a session id, the discovery
 * API URL and the user's mail, all as strings.
 */
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract(Name = "ConnectorLoginData",
    Namespace = "zenvoRia.Common")]
    public class ConnectorLoginData
    {
        [DataMember(Name = "ThirdPartyAccessToken")]
        public string ThirdPartyAccessToken { get; set; }

        [DataMember(Name = "DiscoveryApiUrl")]
        public string DiscoveryApiUrl { get; set; }

        [DataMember(Name = "UserMail")]
        public string UserMail { get; set; }

        [DataMember(Name = "ThirdPartySessionId")]
        public string ThirdPartySessionId { get; set; }
    }
}
