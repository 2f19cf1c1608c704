/*
 * Lists name formats; implicit members continue after 2, so DoNotParse is 3 and
 * WithoutLeadingZeros 6.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public enum NcSystemNameFormatType
{
    None = 0,
    FanucNcNameFormat = 1,
    FanucNcNameInScopeFormat = 2,
    DoNotParse,
    FieldOnly,
    WellItemSequence,
    WithoutLeadingZeros,
}
