/*
 * Indicator value kinds; Unknown is 0, so it is the default.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
    public enum IndicatorDataType
    {
        Unknown,
        Numeric,
        Logical,
        Literal,
        Null
    }
}
