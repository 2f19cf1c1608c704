/*
 * One run period of a job, with a status and an optional suspend comment. Start is always set.
 */
using System;

namespace Lanlafen.DORSANEX.Host.Contracts;

[JsonExcludeTypeInfo]
public class JobRunPeriodDto
{
    public long Id { get; set; }

    public DateTimeOffset Start { get; set; }

    /// <summary>
    /// Nullable if current events exist
    /// </summary>
    public DateTimeOffset? End { get; set; }

    public RunPeriodStatus Status { get; set; }

    public string OperationRunSuspendComment { get; set; }
}
