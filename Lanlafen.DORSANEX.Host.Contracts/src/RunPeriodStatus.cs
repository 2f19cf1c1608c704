/*
 * Defines only the values 2 and 7, so any other cast integer has no name.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public enum RunPeriodStatus
{
    Running = 2,

    Suspended = 7,
}
