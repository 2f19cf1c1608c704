/*
 * A node in a tree of tool classes, where Items holds the nested child classes.
 */
namespace DORSANEX.ToolManagement.Dto;

public class ToolClass
{
    public string? Name { get; set; }

    public string? Code { get; set; }

    public ToolClass[]? Items { get; set; }
}
