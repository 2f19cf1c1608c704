/*
 * File attribute codes with fixed, non-contiguous values, 2 and then 8 to 12, so most raw integers
 * match no member.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    public enum DNC_ATTRIBUTE_TYPE
    {
        DNC_ATTRIBUTE_LOCKED = 2,
        DNC_ATTRIBUTE_READONLY = 8,
        DNC_ATTRIBUTE_HIDDEN = 9,
        DNC_ATTRIBUTE_DIR = 10, // 0x0000000A
        DNC_ATTRIBUTE_SYSTEM = 11, // 0x0000000B
        DNC_ATTRIBUTE_MODIFIED = 12, // 0x0000000C
    }
}
