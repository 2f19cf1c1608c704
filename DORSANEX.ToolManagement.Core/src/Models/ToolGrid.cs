/*
 * One tool as a grid row: identity, tool type and its name, default generated id, current location
 * id and name, withdrawn flag, storage or magazine placement, and measuring preset id.
 */
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Core.Models;

public class ToolGrid
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string? Description { get; set; }
    public long ToolTypeId { get; set; }
    public string? ToolTypeName { get; set; }
    public string? DefaultGeneratedId { get; set; }
    public long? ToolLocationId { get; set; }
    public string? ToolLocationName { get; set; }
    public bool Withdrawed { get; set; }
    public Storage? StorageLocation { get; set; }
    public MagazineLocation? MagazineLocation { get; set; }
    public long? MeasuringPresetId { get; set; }
}
