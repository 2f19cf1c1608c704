using DORSANEX.Core.Configuration;
using Newtonsoft.Json;

namespace Lanlafen.DORSANEX.LicenseManagement;

/// <summary>
/// Keeps the installed licence as a file in the program's service folder, so it outlives restarts;
/// the host hands the same text on to its servers and microservices.
/// </summary>
public class LicenseManager : ILicenseManager
{
    /// <summary>
    /// The JSON settings licence data and validation results are read with, on every side.
    /// </summary>
    public static readonly JsonSerializerSettings serializerSettings = new();

    private const string LicenseFileName = "license.lic";

    private readonly string licenseFilePath;
    private readonly ILicenseValidator[] validators;

    public LicenseManager(IServiceFolderProvider serviceFolderProvider, IEnumerable<ILicenseValidator> validators)
    {
        licenseFilePath = Path.Combine(serviceFolderProvider.Folder, LicenseFileName);
        this.validators = validators.ToArray();
    }

    public bool LicenseIsValid => ValidateLicense().Status != ValidationStatus.Error;

    public string GetLicenseFile() => File.Exists(licenseFilePath) ? File.ReadAllText(licenseFilePath) : null;

    public ValidationResult ValidateLicenseCommonFields(string license) => ValidationResult.FromFields(ReadLicense(license, out _));

    public ValidationResult ValidateLicense()
    {
        var licenseText = GetLicenseFile();
        if (licenseText == null)
            return ValidationResult.FromFields([ValidationField.Error("License", null, "No license is installed")]);

        var fields = ReadLicense(licenseText, out var license);
        // The validators see only a genuine licence.
        if (license != null)
            fields.AddRange(validators.SelectMany(x => x.ValidateFields(license)));

        return ValidationResult.FromFields(fields);
    }

    public async Task InstallLicenseAsync(string license)
    {
        var result = ValidateLicenseCommonFields(license);
        if (result.Status == ValidationStatus.Error)
            throw new InvalidOperationException("The license is refused: " +
                string.Join("; ", result.Fields.Where(x => x.Status == ValidationStatus.Error).Select(x => x.Message)));

        Directory.CreateDirectory(Path.GetDirectoryName(licenseFilePath)!);
        await File.WriteAllTextAsync(licenseFilePath, license);
    }

    private static List<ValidationField> ReadLicense(string licenseText, out License license)
    {
        if (!LicenseReader.TryRead(licenseText, out license))
            return [ValidationField.Error("License", null, "The license is not a genuine license")];

        return [ValidationField.Valid("License", license.Type.ToString())];
    }
}
