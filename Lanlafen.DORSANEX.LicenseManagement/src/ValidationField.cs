namespace Lanlafen.DORSANEX.LicenseManagement;

/// <summary>
/// One checked item of a licence: what was checked, the value found, and why it failed.
/// </summary>
public class ValidationField
{
    public string Name { get; set; }
    public string Value { get; set; }
    public string Message { get; set; }
    public ValidationStatus Status { get; set; }

    public static ValidationField Valid(string name, string value, string message = null) =>
        new() { Name = name, Value = value, Message = message, Status = ValidationStatus.Valid };

    public static ValidationField Error(string name, string value, string message) =>
        new() { Name = name, Value = value, Message = message, Status = ValidationStatus.Error };
}
