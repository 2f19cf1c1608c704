namespace Lanlafen.DORSANEX.Host.Contracts;

/// <summary>
/// Value is an object, so its shape depends on the field kind.
/// </summary>
[JsonExcludeTypeInfo]
public class DataInputItemDto
{
    public long Id { get; set; }

    public string Name { get; set; }

    /// <summary>
    /// Only for Input, ControlPoint, Hybrid
    /// </summary>
    public object Value { get; set; }

    public IndicatorFieldDto Indicator { get; set; }
}
