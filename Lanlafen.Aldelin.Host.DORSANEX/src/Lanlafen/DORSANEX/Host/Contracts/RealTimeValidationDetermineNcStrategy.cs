/*
 * Chooses how real-time validation determines the NC: from machine data (0) or from the active job
 * (1).
 */
namespace Lanlafen.DORSANEX.Host.Contracts
{
    public enum RealTimeValidationDetermineNcStrategy
    {
        ByMachineData = 0,
        ByActiveJob = 1,
    }
}
