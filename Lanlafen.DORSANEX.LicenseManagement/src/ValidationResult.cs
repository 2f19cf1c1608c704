namespace Lanlafen.DORSANEX.LicenseManagement;

/// <summary>
/// The checked fields and their overall status: any Error makes it Error, else any Warning makes
/// it Warning.
/// </summary>
public class ValidationResult
{
    public ValidationStatus Status { get; set; }
    public List<ValidationField> Fields { get; set; } = new();

    public static ValidationResult FromFields(IEnumerable<ValidationField> fields)
    {
        var list = fields.ToList();
        var status = list.Any(x => x.Status == ValidationStatus.Error) ? ValidationStatus.Error
            : list.Any(x => x.Status == ValidationStatus.Warning) ? ValidationStatus.Warning
            : ValidationStatus.Valid;
        return new ValidationResult { Status = status, Fields = list };
    }
}
