/*
 * One edge type within an edge-types preset: its number and name, its icon references and the
 * parameters it defines.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.ToolManagement.Dto;

public class ToolEdgeParametersPreset : IIdContainer
{
    public long Id { get; set; }

    public int EdgeType { get; set; }

    public string? EdgeName { get; set; }

    public string? UploadedIcon { get; set; }
    
    public long? IconId { get; set; }

    public ToolEdgeParametersIcon? Icon { get; set; }

    public IEnumerable<ToolEdgeParameter>? Parameters { get; set; }

    public long ToolEdgeTypesPresetId { get; set; }

    /// <summary>
    /// Delegates to object.Equals, so two instances are equal only when they are the same
    /// reference. GetHashCode also stays object's default.
    /// </summary>
    public override bool Equals(object? obj)
    {
        return base.Equals(obj);
    }
}
