/*
 * Control model identifiers numbered 0 to 15 without gaps.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    public enum DNC_CNC_TYPE
    {
        DNC_CNC_TYPE_ATEKM = 0,
        DNC_CNC_TYPE_ITNC = 1,
        DNC_CNC_TYPE_MILLPLUS = 2,
        DNC_CNC_TYPE_MILLPLUSIT = 3,
        DNC_CNC_TYPE_TURNPLUS = 4,
        DNC_CNC_TYPE_MILLPLUSIT_NCK = 5,
        DNC_CNC_TYPE_MANUALPLUS_NCK = 6,
        DNC_CNC_TYPE_ATEKM_NCK = 7,
        DNC_CNC_TYPE_TNC320_NCK = 8,
        DNC_CNC_TYPE_GRINDPLUS_NCK = 9,
        DNC_CNC_TYPE_TNC6xx_NCK = 10, // 0x0000000A
        DNC_CNC_TYPE_AR6000_NCK = 11, // 0x0000000B
        DNC_CNC_TYPE_CNCPILOT6xx_NCK = 12, // 0x0000000C
        DNC_CNC_TYPE_TNC128_NCK = 13, // 0x0000000D
        DNC_CNC_TYPE_GRINDPLUS640_NCK = 14, // 0x0000000E
        /// <summary>
        /// UNKNOWN takes 15, the value after the last model, so any raw value above 15 matches no
        /// member.
        /// </summary>
        DNC_CNC_TYPE_UNKNOWN = 15, // 0x0000000F
    }
}
