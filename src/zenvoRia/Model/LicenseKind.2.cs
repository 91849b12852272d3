namespace zenvoRia.Model
{
    /// <summary>
    /// Based on uint with explicit values, so existing numbers must not change.
    /// </summary>
    public enum LicenseKind : uint
    {
        None = 0,
        HW = 1,
        SW = 2
    };
}
