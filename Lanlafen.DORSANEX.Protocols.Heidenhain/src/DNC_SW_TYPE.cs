/*
 * Software component kinds numbered 0 to 20 without gaps, with MC at 0.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    public enum DNC_SW_TYPE
    {
        DNC_SW_TYPE_MC = 0,
        DNC_SW_TYPE_CC = 1,
        DNC_SW_TYPE_PLC = 2,
        DNC_SW_TYPE_MP_UIMS = 3,
        DNC_SW_TYPE_MP_ADMS = 4,
        DNC_SW_TYPE_TNC_MODEL = 5,
        DNC_SW_TYPE_TNC_SG = 6,
        DNC_SW_TYPE_TNC_DSP1 = 7,
        DNC_SW_TYPE_TNC_DSP2 = 8,
        DNC_SW_TYPE_TNC_DSP3 = 9,
        DNC_SW_TYPE_TNC_DSPSG1 = 10, // 0x0000000A
        DNC_SW_TYPE_TNC_DSPSG2 = 11, // 0x0000000B
        DNC_SW_TYPE_TNC_DSPSG3 = 12, // 0x0000000C
        DNC_SW_TYPE_TNC_ICTL1 = 13, // 0x0000000D
        DNC_SW_TYPE_TNC_ICTL2 = 14, // 0x0000000E
        DNC_SW_TYPE_TNC_ICTL3 = 15, // 0x0000000F
        DNC_SW_TYPE_TNC_OPT = 16, // 0x00000010
        DNC_SW_TYPE_TNC_OTHER = 17, // 0x00000011
        /// <summary>
        /// UNKNOWN sits at 18 in the middle of the range, so NCKERN at 19 and FCL at 20 are still
        /// defined members.
        /// </summary>
        DNC_SW_TYPE_UNKNOWN = 18, // 0x00000012
        DNC_SW_TYPE_NCKERN = 19, // 0x00000013
        DNC_SW_TYPE_FCL = 20, // 0x00000014
    }
}
