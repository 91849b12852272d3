/*
 * Two enums: the transport a connector binds with, and which service endpoint it exposes.
 */
namespace zenvoRia.Common
{
    public enum GarnoTroBindingType
    {
        NetTcp,
        NetNamedPipe
    };


    public enum GarnoTroEndpointType
    {
        Base,
        ZenvoRia,
        Share3DPreview
    }
}
