/*
 * Describes a custom extra field: its owner type, value type and state flags.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class ExtraFieldDto
{
    public long? Id { get; set; }
    public string Caption { get; set; } 
    public string Name { get; set; }
    /// <summary>
    /// Derived from Name, e.g. 'weight' gives 'extraFields.weight'.
    /// </summary>
    public string ColumnName => $"extraFields.{Name}";
    public ExtraFieldOwnerType OwnerType { get; set; }
    public ExtraFieldType Type { get; set; }
    public ExtraFieldState State { get; set; }
}
