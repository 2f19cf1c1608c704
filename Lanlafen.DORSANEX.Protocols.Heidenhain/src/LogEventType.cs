/*
 * Log event kinds numbered from 0, so the default value is Undefined.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    public enum LogEventType
    {
        Undefined,
        Info,
        Mouse,
        Key,
        SystemInfo
    }
}
