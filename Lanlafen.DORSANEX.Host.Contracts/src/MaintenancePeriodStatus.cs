/*
 * Lists period statuses numbered implicitly: Done 1, InProgress 2, Planned 3, Overdue 4.
 */
#pragma warning disable 1591

namespace Lanlafen.DORSANEX.Host.Contracts;

public enum MaintenancePeriodStatus
{
    Done = 1,
    InProgress,
    Planned,
    Overdue,
}
