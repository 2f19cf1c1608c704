/*
 * A named edge parameter tied to a symbol and an edge-parameters preset, with equality based on
 * those values.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.ToolManagement.Dto;

public class ToolEdgeParameter : IIdContainer
{
    public long Id { get; set; }

    public string? Name { get; set; }

    public long SymbolId { get; set; }

    public long ToolEdgeParametersPresetId { get; set; }
    
    /// <summary>
    /// Any non-null object whose GetHashCode returns the same number counts as equal, so Id plays
    /// no part.
    /// </summary>
    public override bool Equals(object? obj)
    {
        return obj is not null &&
               GetHashCode() == obj.GetHashCode();
    }

    /// <summary>
    /// Hash of the tuple (Name, SymbolId, ToolEdgeParametersPresetId), with Id left out.
    /// </summary>
    public override int GetHashCode()
    {
        return (Name, SymbolId, ToolEdgeParametersPresetId).GetHashCode();
    }
}
