/*
 * One measurement of a tool by a user at a timestamp, under a measuring preset whose name is
 * carried alongside its id.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.ToolManagement.Dto;

public class ToolMeasure : IIdContainer
{
    public long Id { get; set; }
    
    public DateTimeOffset Timestamp { get; set; }
    
    public long UserId { get; set; }
    
    public long ToolId { get; set; }
    
    public long MeasuringPresetId { get; set; }
    
    public string MeasuringPresetName { get; set; }
}
