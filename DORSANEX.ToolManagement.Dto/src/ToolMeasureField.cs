/*
 * A single measured value for one field of a measuring preset, linked to its ToolMeasure.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.ToolManagement.Dto;

public class ToolMeasureField : IIdContainer
{
    public long Id { get; set; }
    
    public long ToolMeasureId { get; set; }
    
    public long MeasuringFieldId { get; set; }
    
    public double Value { get; set; }
}
