/*
 * Version categories stored as bytes: low codes 1 to 7 without 5, then 248 to 254, with Unknown at
 * 255.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    public enum VersionType : byte
    {
        Model = 1,
        MCU = 2,
        PLC = 3,
        Options = 4,
        NCStatus = 6,
        SPLC = 7,
        Security = 248,
        ICTL1 = 249,
        ICTL2 = 250,
        ICTL3 = 251,
        DSP1 = 252,
        DSP2 = 253,
        DSP3 = 254,
        Unknown = 255,
    }
}
