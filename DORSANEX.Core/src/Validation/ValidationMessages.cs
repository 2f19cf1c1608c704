namespace DORSANEX.Core.Validation;

/// <summary>
/// Error messages of the DTOs' validation attributes; {0} is the display name of the field.
/// </summary>
public static class ValidationMessages
{
    public const string RequiredMessage = "The {0} field is required.";

    public const string NonUniqueMessage = "The {0} value is already in use.";
}
