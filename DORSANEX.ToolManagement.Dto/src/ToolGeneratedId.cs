/*
 * One generated identifier value for a tool, naming the tool and the generator that produced it,
 * with an IsDefault flag.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.ToolManagement.Dto;

public class ToolGeneratedId : IIdContainer
{
    public long Id { get; set; }

    public long ToolId { get; set; }

    public string? ToolName { get; set; }

    public long ToolIdGeneratorId { get; set; }

    public string? ToolIdGeneratorName { get; set; }

    public string? Value { get; set; }

    public bool IsDefault { get; set; }
}
