namespace Lanlafen.DORSANEX.Host.Contracts;

/// <summary>
/// Flags describing how an indicator field may be used.
/// </summary>
[JsonExcludeTypeInfo]
public class IndicatorFieldDto
{
    /// <summary>
    /// user can change current indicator
    /// </summary>
    public bool Editable { get; set; }
}
