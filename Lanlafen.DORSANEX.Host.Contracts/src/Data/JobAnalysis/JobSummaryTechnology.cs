/*
 * Names a technology by id, name and version, plus a stage name.
 */
namespace Lanlafen.DORSANEX.Host.Contracts.Data.JobAnalysis;

public class JobSummaryTechnology
{
	public long TechnologyId { get; set; }

	public string TechnologyName { get; set; }

	public int TechnologyVersion { get; set; }

	public string TechnologyStageName { get; set; }
}
