/*
 * A tool property of a given ToolTypeKind, with class code, code, symbol, version, names, type,
 * measure, format and description, plus allowed codes in Codes. Unlike IsoProperty, Version here
 * is a string.
 */
namespace DORSANEX.ToolManagement.Dto;

public class ToolProperty
{
    public ToolTypeKind Kind { get; set; }

    public string? ClassCode { get; set; }

    public string? Code { get; set; }

    public string? Symbol { get; set; }

    public string? Version { get; set; }

    public string? Name { get; set; }

    public string? ShortName { get; set; }

    public string? Type { get; set; }

    public string? Measure { get; set; }

    public string? Format { get; set; }

    public string? Description { get; set; }

    public ToolPropertyCode[]? Codes { get; set; }
}
