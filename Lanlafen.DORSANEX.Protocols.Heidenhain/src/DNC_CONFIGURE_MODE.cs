/*
 * Configuration operations numbered 0 to 3: add, change, remove and all.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    public enum DNC_CONFIGURE_MODE
    {
        DNC_CONFIGURE_MODE_ADD = 0,
        DNC_CONFIGURE_MODE_CHANGE = 1,
        DNC_CONFIGURE_MODE_REMOVE = 2,
        DNC_CONFIGURE_MODE_ALL = 3,
    }
}
