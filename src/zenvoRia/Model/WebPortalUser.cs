using System.Runtime.Serialization;

namespace zenvoRia.Model
{
    /// <summary>
    /// The web portal user that IZenvoRia.UpdateWebPortalUser passes on.
    /// </summary>
    [DataContract]
    public class WebPortalUser
    {
    }
}
