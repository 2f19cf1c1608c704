/*
 * Execution modes run 0 to 5, but RPF is -2 and a deprecated mode is -3, so the range has gaps.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    public enum DNC_EXEC_MODE
    {
        DNC_EXEC_MANUAL = 0,
        DNC_EXEC_MDI = 1,
        DNC_EXEC_HANDWHEEL = 2,
        DNC_EXEC_SINGLESTEP = 3,
        DNC_EXEC_AUTOMATIC = 4,
        DNC_EXEC_RPF = -2,
        DNC_EXEC_OTHER = 5,
        DNC_EXEC_SIMULO_TURBO_DEPRECATED = -3,
    }
}
