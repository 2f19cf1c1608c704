/*
 * Groups the planned quantity with the actual quantity, product and technology for a production
 * job summary.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.DORSANEX.Host.Contracts.Data.JobAnalysis;

public class JobSummaryProduction
{
	public decimal PlannedQuantity { get; set; }

	public QuantityModel ActualQuantity { get; set; }

	public JobSummaryProduct Product { get; set; }

	public JobSummaryTechnology Technology { get; set; }
}
