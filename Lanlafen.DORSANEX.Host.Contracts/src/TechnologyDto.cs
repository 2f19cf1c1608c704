/*
 * Technology position of a job: stage, version name, the required current operation and an
 * optional operation run.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class TechnologyDto
{
    public long TechnologyStageId { get; set; }

    public string TechnologyVersionName { get; set; }

    public required string TechnologyStageName { get; set; }

    public required TechnologyOperationDto CurrentOperation { get; set; }

    public TechnologyOperationRunDto OperationRun { get; set; }
}
