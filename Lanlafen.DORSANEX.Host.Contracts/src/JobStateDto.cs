/*
 * Compact job state for a work center: job id, both status levels and production type.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class JobStateDto
{
    public long Id { get; set; }

    public long WorkCenterId { get; set; }

    public JobStatus JobStatus { get; set; }

    public SecondaryJobStatus SecondaryJobStatus { get; set; }

    public ProductionType ProductionType { get; set; }
}
