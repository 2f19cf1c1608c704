/*
 * A tool of a given tool type, with an optional description and an optional reference to a tool
 * location.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.ToolManagement.Dto;

public class Tool : IIdContainer
{
    public long Id { get; set; }

    public string? Name { get; set; }
    
    public string? Description { get; set; }
    
    public long ToolTypeId { get; set; }

    public long? ToolLocationId { get; set; }
}
