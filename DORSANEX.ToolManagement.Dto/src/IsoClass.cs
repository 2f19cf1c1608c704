/*
 * A node in a tree of ISO classes, where Items holds the nested child classes.
 */
namespace DORSANEX.ToolManagement.Dto;

public class IsoClass
{
    public string? Name { get; set; }

    public string? BSU { get; set; }

    public int Version { get; set; }

    public string? Code { get; set; }

    public IsoClass[]? Items { get; set; }
}
