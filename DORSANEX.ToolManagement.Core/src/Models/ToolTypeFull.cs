/*
 * Extends ToolType with its components, each carrying properties and images.
 */
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Core.Models;

public class ToolTypeFull: ToolType
{
    public ToolTypeComponentFull[] Components { get; set; }
}
