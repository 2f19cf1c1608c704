namespace Lanlafen.DORSANEX.LicenseManagement;

/// <summary>
/// Tells whether a text is a genuine licence, issued and signed by the maker, and reads it. The
/// maker's verification key is not part of this source tree and none is made here, so no text is
/// taken as genuine: every licence is refused and the licence check stays in force.
/// </summary>
internal static class LicenseReader
{
    public static bool TryRead(string licenseText, out License license)
    {
        license = null;
        return false;
    }
}
