/*
 * Holds a production job for timeline display. It carries nullable actual start and end times, the
 * primary and secondary status, the order, the planned count against the actual quantity, the
 * production type, the product version, any postponement reason and comment, and the job's run
 * periods.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProductionJobTimelineModel
{
	public long Id { get; set; }

	public DateTimeOffset? ActualStart { get; set; }

	public DateTimeOffset? ActualEnd { get; set; }

	public JobStatus JobStatus { get; set; }

	public SecondaryJobStatus SecondaryJobStatus { get; set; }

	public string? Order { get; set; }

	public decimal PlannedCount { get; set; }

	public QuantityModel ActualQuantity { get; set; }

	public ProductionType ProductionType { get; set; }

	public string? ProductVersionName { get; set; }

	public string? PostponeReasonName { get; set; }
	public string? PostponeComment { get; set; }

	public IEnumerable<ProductionJobRunPeriodTimelineModel> ProductionJobRunPeriods { get; set; }

}
