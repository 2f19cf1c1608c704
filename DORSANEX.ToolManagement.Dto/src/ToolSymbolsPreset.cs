/*
 * A named preset that groups the tool symbols it holds in Symbols.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.ToolManagement.Dto;

public class ToolSymbolsPreset : IIdContainer
{
    public long Id { get; set; }

    public string? Name { get; set; }

    public IEnumerable<ToolSymbol>? Symbols { get; set; }
}
