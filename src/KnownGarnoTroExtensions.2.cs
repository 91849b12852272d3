namespace zenvoRia.Common
{
    /// <summary>
    /// Holds file extensions the connector recognises.
    /// </summary>
    public sealed class KnownGarnoTroExtensions
    {
        public static readonly string garnoTroMetaExtension = ".garnoTroMeta";

    }
}
