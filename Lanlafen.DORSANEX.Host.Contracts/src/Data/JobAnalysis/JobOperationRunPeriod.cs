/*
 * Describes one timed period of an operation run, with its category, type, overtime reason and the
 * NC program version that ran. The nested NcProgramJobOperationRunPeriod names that program and
 * version.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts.Data.JobAnalysis;

[JsonExcludeTypeInfo]
public class JobOperationRunPeriod
{
	public long Id { get; set; }

	public DateTimeOffset Start { get; set; }

	/// <summary>
	/// May be null, in which case the period has no end time.
	/// </summary>
	public DateTimeOffset? End { get; set; }

	/// <summary>
	/// Planned duration is carried as text, while ActualDuration is a number whose unit is set by
	/// whoever fills it.
	/// </summary>
	public string PlannedDurationString { get; set; }

	public double ActualDuration { get; set; }

	public int? CycleNumber { get; set; }

	public TechnologyOperationCategory OperationCategory { get; set; }

	public TechnologyOperationType OperationType { get; set; }

	public string OperationName { get; set; }

	public string? OvertimeReasonName { get; set; }

	public string? OvertimeReasonColor { get; set; }

	public NcProgramJobOperationRunPeriod NcProgram { get; set; }
}


[JsonExcludeTypeInfo]
public class NcProgramJobOperationRunPeriod
{
	public long ProgramId { get; set; }

	public string ProgramName { get; set; }

	public long ProgramVersionId { get; set; }

	public int ProgramVersionNumber { get; set; }
}
