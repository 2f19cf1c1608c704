using DORSANEX.Core.Contracts;

namespace DORSANEX.ToolManagement.Dto;

/// <summary>
/// Per-equipment tool settings. ToolIdStrategy and ToolIdPrefix decide how tool identifiers are
/// formed for this equipment.
/// </summary>
public class EquipmentToolData : IIdContainer
{
    public long Id { get; set; }
    
    public long EquipmentId { get; set; }
    
    /// <summary>
    /// Null when no edge-types preset is assigned to the equipment.
    /// </summary>
    public long? ToolEdgeTypesPresetId { get; set; }
    
    public ToolIdStrategyType ToolIdStrategy { get; set; }
    
    /// <summary>
    /// Used only together with the GeneratedID strategy.
    /// </summary>
    public string? ToolIdPrefix { get; set; }
}
