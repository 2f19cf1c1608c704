/*
 * Links a measuring field to a symbol preset or to a single symbol; both ids are nullable, so
 * either can be absent.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.ToolManagement.Dto;

public class MeasuringFieldToolSymbolAssociation : IIdContainer
{
    public long Id { get; set; }
    
    public long MeasuringFieldId { get; set; }
    
    public long? ToolSymbolsPresetId { get; set; }
    
    public long? ToolSymbolId { get; set; }
}
