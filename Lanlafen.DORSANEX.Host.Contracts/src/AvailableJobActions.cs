/*
 * Job actions valued as distinct powers of two, so sets of actions can be combined bitwise.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public enum AvailableJobActions
{
    None = 0,
    Start = 2,
    Suspend = 4,
    Resume = 8,
    NextOperation = 16,
    NewCycle = 32,
    NextCycle = 64,
    ExitCycle = 128,
    Complete = 256,
    Postpone = 512,
    Move = 1024,
    Assign = 2048,
    Edit = 4096,
    AddToPool = 8192
}
