using System.Runtime.Serialization;

namespace zenvoRia.Common
{
    /// <summary>
    /// Carries no data; the fault type alone tells the caller what failed.
    /// </summary>
    [DataContract]
    public class OpenOnGarnoTroFault
    {
    }
}
