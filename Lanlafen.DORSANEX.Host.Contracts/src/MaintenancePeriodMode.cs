/*
 * Lists maintenance period modes from 1: Manual is 2, RunOnce 3, and 0 is unnamed.
 */
#pragma warning disable 1591

namespace Lanlafen.DORSANEX.Host.Contracts;

public enum MaintenancePeriodMode
{
    Automatic = 1,
    Manual,
    RunOnce,
}
