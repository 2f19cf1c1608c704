/*
 * Two identical code and description pairs, one used by ISO properties and the other by tool
 * properties.
 */
namespace DORSANEX.ToolManagement.Dto;

public class IsoPropertyCode
{
    public string? Code { get; set; }

    public string? Description { get; set; }
}

public class ToolPropertyCode
{
    public string? Code { get; set; }

    public string? Description { get; set; }
}
