/*
 * One suspension of a job run period: its start and optional end, the operators who began and
 * ended it, and the reason by id, name and color.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

using System;

[JsonExcludeTypeInfo]
public class OperationRunSuspendDto
{
    public long JobId { get; set; }
    public long JobRunPeriodId { get; set; }
    public DateTimeOffset Start { get; set; }
    public DateTimeOffset? End { get; set; }
    public string StartOperatorName { get; set; }
    public string EndOperatorName { get; set; }
    public long SuspendReasonId { get; set; }
    public string SuspendReasonName { get; set; }
    public string SuspendReasonColor { get; set; }
}
