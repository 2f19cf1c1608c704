using DORSANEX.Core.Contracts;

namespace DORSANEX.ToolManagement.Dto;

public class ToolSymbol : IIdContainer
{
    public long Id { get; set; }
    
    public long PresetId { get; set; }

    public string? Symbol { get; set; }

    public string? SystemName { get; set; }

    public string? Type { get; set; }

    public override string ToString()
    {
        return $"{{symbol: \"{Symbol}\", systemName: \"{SystemName}\", type: \"{Type}\"}}";
    }
}
