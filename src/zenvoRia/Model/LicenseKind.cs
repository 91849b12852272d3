/*
 * License kinds stored as uint with explicit values: None 0, HW 1, SW 2.
 */
namespace zenvoRia.Model
{
    public enum LicenseKind : uint
    {
        None = 0,
        HW = 1,
        SW = 2
    }
}
