/*
 * Two modes: LOCAL at 0 and REMOTE at 1.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    public enum DNC_MODE
    {
        DNC_MODE_LOCAL = 0,
        DNC_MODE_REMOTE = 1,
    }
}
