/*
 * One ISO property, identified by BSU and version, with its names, symbol, data type, measure,
 * format and description, plus the allowed codes and their descriptions in Codes.
 */
namespace DORSANEX.ToolManagement.Dto;

public class IsoProperty
{
    public string? BSU { get; set; }

    public int Version { get; set; }

    public string? Name { get; set; }

    public string? Symbol { get; set; }

    public string? ShortName { get; set; }

    public string? Type { get; set; }

    public string? Measure { get; set; }

    public string? Format { get; set; }

    public string? Description { get; set; }

    public IsoPropertyCode[]? Codes { get; set; }
}
