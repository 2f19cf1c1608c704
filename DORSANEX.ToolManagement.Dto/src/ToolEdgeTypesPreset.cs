/*
 * A named edge-types preset, bound to a symbol preset and holding its edge-parameter presets.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.ToolManagement.Dto;

public class ToolEdgeTypesPreset : IIdContainer
{
    public long Id { get; set; }

    public string? Name { get; set; }

    public long SymbolPresetId { get; set; }

    public IEnumerable<ToolEdgeParametersPreset>? EdgeParameters { get; set; }

    /// <summary>
    /// Equality comes down to matching hash codes, built by GetHashCode below.
    /// </summary>
    public override bool Equals(object? obj)
    {
        return obj is not null &&
               GetHashCode() == obj.GetHashCode();
    }

    /// <summary>
    /// Edge presets are folded with XOR starting from 0, so order does not matter: hashes 5 and 3
    /// give 0^5^3 = 6 either way. Each preset gives its default per-instance hash. A null set adds
    /// null to the tuple, and an empty one adds 0.
    /// </summary>
    public override int GetHashCode()
    {
        return (Name, SymbolPresetId, EdgeParameters?.Aggregate(0, (x,y)=>
            x.GetHashCode() ^ y.GetHashCode()))
            .GetHashCode();
    }
}
