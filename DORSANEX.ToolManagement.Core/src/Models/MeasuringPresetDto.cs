/*
 * Pairs a measuring preset's id and optional name with its array of measuring fields.
 */
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Core.Models;

public class MeasuringPresetDto
{
    public long Id { get; set; }
    public string? Name { get; set; }
    public MeasuringField[] Fields { get; set; }
}
