/*
 * Identifies the product of a job by id, name and version number.
 */
namespace Lanlafen.DORSANEX.Host.Contracts.Data.JobAnalysis;

public class JobSummaryProduct
{
	public long ProductId { get; set; }

	public string ProductName { get; set; }

	public int ProductVersion { get; set; }
}
