/*
 * Axis kinds numbered 0 to 4: main and auxiliary linear or rotary axes, then spindle.
 */
namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    public enum DNC_AXISTYPE
    {
        DNC_AXISTYPE_MAIN_LINEAR = 0,
        DNC_AXISTYPE_MAIN_ROTARY = 1,
        DNC_AXISTYPE_AUX_LINEAR = 2,
        DNC_AXISTYPE_AUX_ROTARY = 3,
        DNC_AXISTYPE_SPINDLE = 4,
    }
}
