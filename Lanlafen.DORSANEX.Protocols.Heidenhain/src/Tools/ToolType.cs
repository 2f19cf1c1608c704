namespace Lanlafen.DORSANEX.Protocols.Heidenhain.Tools
{
    /// <summary>
    /// UNDEFINED is 99 and there is a gap before TURN at 29, so values cannot be treated as a dense
    /// range.
    /// </summary>
    public enum ToolType
    {
        UNDEFINED = 99, // 0x00000063
        MILL = 0,
        DRILL = 1,
        TAP = 2,
        REAM = 3,
        CENT = 4,
        CSINK = 5,
        TSINK = 6,
        BOR = 7,
        BCKBOR = 8,
        MILL_R = 9,
        MILL_F = 10, // 0x0000000A
        MILL_RF = 11, // 0x0000000B
        MILL_FD = 12, // 0x0000000C
        MILL_FS = 13, // 0x0000000D
        MILL_FACE = 14, // 0x0000000E
        GF = 15, // 0x0000000F
        GSF = 16, // 0x00000010
        EP = 17, // 0x00000011
        WSP = 18, // 0x00000012
        BGF = 19, // 0x00000013
        ZBGF = 20, // 0x00000014
        TCHP = 21, // 0x00000015
        TURN = 29, // 0x0000001D
    }
}
