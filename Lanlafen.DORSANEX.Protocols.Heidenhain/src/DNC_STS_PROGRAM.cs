/*
 * Program status values 0 to 7 plus -1 for no selected program and -2 for unknown, so a default
 * value of 0 reads as RUNNING, not as unset.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    public enum DNC_STS_PROGRAM
    {
        DNC_PRG_STS_RUNNING = 0,
        DNC_PRG_STS_STOPPED = 1,
        DNC_PRG_STS_FINISHED = 2,
        DNC_PRG_STS_CANCELLED = 3,
        DNC_PRG_STS_INTERRUPTED = 4,
        DNC_PRG_STS_ERROR = 5,
        DNC_PRG_STS_ERROR_CLEARED = 6,
        DNC_PRG_STS_IDLE = 7,
        DNC_PRG_STS_NOT_SELECTED = -1,
        DNC_PRG_STS_UNKNOWN = -2,
    }
}
