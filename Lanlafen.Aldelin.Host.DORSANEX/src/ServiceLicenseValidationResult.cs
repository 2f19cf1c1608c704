/*
 * License validation outcomes numbered one to five, with warning kept separate from error.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum ServiceLicenseValidationResult
{
	LicenseValid = 1,
	ServiceNotAttached = 2,
	ErrorValidatingLicense = 3,
	LicenseWarning = 4,
	LicenseError = 5,
}
