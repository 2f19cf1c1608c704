/*
 * Error classes numbered 0 to 9 with NONE at 0; INFO, ERROR and NOTE come after RESET, so the
 * numbers are codes, not a severity order.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    public enum DNC_ERROR_CLASS
    {
        DNC_EC_NONE = 0,
        DNC_EC_WARNING = 1,
        DNC_EC_FEEDHOLD = 2,
        DNC_EC_PROGRAMHOLD = 3,
        DNC_EC_PROGRAMABORT = 4,
        DNC_EC_EMERGENCY_STOP = 5,
        DNC_EC_RESET = 6,
        DNC_EC_INFO = 7,
        DNC_EC_ERROR = 8,
        DNC_EC_NOTE = 9,
    }
}
