namespace Lanlafen.DORSANEX.LicenseManagement;

/// <summary>
/// Starts at 1, so a licence that names no type is none of these.
/// </summary>
public enum LicenseType
{
    Trial = 1,
    NoHid = 2,
    Production = 3
}
