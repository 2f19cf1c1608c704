/*
 * Lists nine job states numbered 0 to 8 by declaration order, so reordering members changes their
 * numbers.
 */
#pragma warning disable 1591

namespace Lanlafen.DORSANEX.Host.Contracts;

public enum JobStatus
{
    New,
    Scheduled,
    Started,
    Completed,
    Ready,
    InProgress,
    Closed,
    Draft,
    ReadyForProduction,
}
