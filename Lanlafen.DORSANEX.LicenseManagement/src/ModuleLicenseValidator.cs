namespace Lanlafen.DORSANEX.LicenseManagement;

/// <summary>
/// Checks that the licence enables the module of this microservice, as its predicate reads it.
/// </summary>
internal sealed class ModuleLicenseValidator(string moduleName, Func<License, bool> isEnabled) : ILicenseValidator
{
    public IEnumerable<ValidationField> ValidateFields(License license)
    {
        yield return isEnabled(license)
            ? ValidationField.Valid(moduleName, "Enabled")
            : ValidationField.Error(moduleName, "Disabled", $"The license does not enable the module '{moduleName}'");
    }
}
