/*
 * Holds the maintenance type and optional cause for a maintenance job summary.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts.Data.JobAnalysis;

[JsonExcludeTypeInfo]
public class JobSummaryMaintenance
{
	public MaintenanceType Type { get; set; }

	public string? Cause { get; set; }
}
