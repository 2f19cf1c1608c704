/*
 * A measuring preset, known by its Id and given a display Name.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.ToolManagement.Dto;

public class MeasuringPreset : IIdContainer
{
    public long Id { get; set; }

    public string? Name { get; set; }
}
