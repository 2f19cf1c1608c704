/*
 * One run of a technology operation: order, name, category, planned and completed durations, data
 * input, text, control program, media flag and cycle number.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

using System;

[JsonExcludeTypeInfo]
public class TechnologyOperationRunDto
{
    public long Id { get; set; }

    public long TechnologyOperationId { get; set; }

    public int Order { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    public TechnologyOperationCategory Category { get; set; }

    /// <summary>
    /// Planned duration in ms
    /// </summary>
    public long PlannedDurationMilliseconds { get; set; }

    /// <summary>
    /// Uses whole milliseconds like PlannedDurationMilliseconds, so the two compare directly; for
    /// example, 90000 completed out of 120000 planned.
    /// </summary>
    public long CurrentCompletedRunDurationMilliseconds { get; set; }

    public DataInputDto DataInput { get; set; }

    public string Text { get; set; }

    // OperationType: ControlProgram

    public ControlProgramOperationRunDto NcProgram { get; set; }

    public bool HasMediaFiles { get; set; }

    public Int32? CycleNumber { get; set; }
}
