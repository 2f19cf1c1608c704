/*
 * Start-time rule for planned jobs. No member is 0, so default(T) matches neither mode.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public enum AvailablePlanningJobTimeStartMode
    {
        StartNoEarlierThan = 1,
        StartAtSpecificTime = 2
    }
}
