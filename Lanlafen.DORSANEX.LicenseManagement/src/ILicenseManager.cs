namespace Lanlafen.DORSANEX.LicenseManagement;

/// <summary>
/// The licence of one program: the host or a microservice keeps its own installed copy.
/// </summary>
public interface ILicenseManager
{
    /// <summary>
    /// False while the installed licence validates with an Error, or none is installed.
    /// </summary>
    bool LicenseIsValid { get; }

    /// <summary>
    /// Checks the installed licence: that it is genuine, then every registered validator.
    /// </summary>
    ValidationResult ValidateLicense();

    /// <summary>
    /// Checks only what every component checks alike, so the host can refuse a licence before
    /// handing it to its servers and microservices.
    /// </summary>
    ValidationResult ValidateLicenseCommonFields(string license);

    /// <summary>
    /// Keeps the licence text as the installed licence; text that is not a genuine licence is
    /// refused with an exception and the installed licence stays as it was.
    /// </summary>
    Task InstallLicenseAsync(string license);

    /// <summary>
    /// The installed licence text, as it was installed; null when none is.
    /// </summary>
    string GetLicenseFile();
}
