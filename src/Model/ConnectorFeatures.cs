using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    /// <summary>
    /// The connector's feature info that IZenvoRia.GetConnectorFeatureInfo returns.
    /// </summary>
    [DataContract]
    public class ConnectorFeatures
    {
    }
}
