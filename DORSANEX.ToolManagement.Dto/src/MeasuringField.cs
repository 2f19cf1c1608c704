/*
 * A named field of a measuring preset, with its links to tool symbols carried in Associations.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.ToolManagement.Dto;

public class MeasuringField : IIdContainer
{
    public long Id { get; set; }

    public long MeasuringPresetId { get; set; }

    public string? Name { get; set; }

    public IEnumerable<MeasuringFieldToolSymbolAssociation>? Associations { get; set; }
}
