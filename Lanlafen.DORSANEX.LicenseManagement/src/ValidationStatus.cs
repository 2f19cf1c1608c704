namespace Lanlafen.DORSANEX.LicenseManagement;

public enum ValidationStatus
{
    Valid,
    Warning,
    Error
}
