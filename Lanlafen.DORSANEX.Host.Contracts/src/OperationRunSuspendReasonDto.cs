/*
 * The reason JobDto shows for a suspended, postponed or underproduced job, with who changed it and
 * when, a comment and an additional-time flag.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

using System;

public class OperationRunSuspendReasonDto
{
    public string Name { get; set; }

    public string Color { get; set; }

    public string ChangedByUserName { get; set; }

    public DateTimeOffset? ChangedAtDateTime { get; set; }

    public string SuspendComment { get; set; }

    public bool IsAdditionalTime { get; set; }
}
