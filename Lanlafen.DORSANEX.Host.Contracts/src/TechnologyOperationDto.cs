/*
 * Links a technology operation id with its run id.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class TechnologyOperationDto
{
    public long TechnologyOperationId { get; set; }

    public long TechnologyOperationRunId { get; set; }
}
