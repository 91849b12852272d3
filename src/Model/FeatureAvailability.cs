/*
 * How much of a feature is available; None, at zero, is the default.
 */
namespace zenvoRia.Common.Model
{
    public enum FeatureAvailability
    {
        None,
        Limited,
        Full
    }
}
