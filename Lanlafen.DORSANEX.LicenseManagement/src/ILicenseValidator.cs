namespace Lanlafen.DORSANEX.LicenseManagement;

/// <summary>
/// Checks a genuine licence against what this program has and may do.
/// </summary>
public interface ILicenseValidator
{
    IEnumerable<ValidationField> ValidateFields(License license);
}
