/*
 * Current suspension of a job: the required reason and the last suspend time.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

using System;

[JsonExcludeTypeInfo]
public class SuspendDto
{
    public DateTimeOffset LastSuspendTime { get; set; }

    public required OperationRunSuspendReasonDto CurrentSuspendReason { get; set; }
}
