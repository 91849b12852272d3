/*
 * Data contract giving a user name and whether that user is logged in.
 */
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract]
    public class ZenvoRiaLoginInfo
    {
        [DataMember(Name = "UserName")]
        public string UserName { get; set; }

        [DataMember(Name = "IsUserLoggedIn")]
        public bool IsUserLoggedIn { get; set; }
    }
}
