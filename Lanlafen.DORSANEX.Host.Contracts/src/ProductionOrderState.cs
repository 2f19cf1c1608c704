/*
 * Lists order states from 1 upward, so Completed is 5 and 0 is unnamed.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public enum ProductionOrderState
{
    New = 1,
    Persisted,
    Scheduled,
    Started,
    Completed,
}
