/*
 * Lists maintenance kinds: Planned 1, NotPlanned 2, Accident 3; 0 is unnamed.
 */
#pragma warning disable 1591

namespace Lanlafen.DORSANEX.Host.Contracts;

public enum MaintenanceType
{
    Planned = 1,
    NotPlanned,
    Accident,
}
