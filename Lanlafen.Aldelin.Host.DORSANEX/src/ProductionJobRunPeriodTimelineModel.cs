/*
 * Holds one run period on a production-job timeline: its start, its nullable end, its status, the
 * operation, and any suspension reason, comment and operator.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProductionJobRunPeriodTimelineModel
{
	public long Id { get; set; }

	public DateTimeOffset Start { get; set; }

	public DateTimeOffset? End { get; set; }

	public RunPeriodStatus Status { get; set; }

	public string? TechnologyOperationName { get; set; }

	public string? SuspendReasonName { get; set; }
	public string? SuspendReasonComment { get; set; }
	public string? SuspendOperatorDisplayName { get; set; }

}
