namespace zenvoRia.Common
{
    /// <summary>
    /// Passed to IGarnoTroDirectoryProvider to choose the matching download temp directories.
    /// </summary>
    public enum ConnectorMode
    {
        Lab,
        Chairside
    }
}
