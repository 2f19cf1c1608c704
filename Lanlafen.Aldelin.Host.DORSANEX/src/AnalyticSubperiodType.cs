/*
 * Granularities for splitting an analytic period, numbered explicitly and not by size: Month is 0,
 * Quarter is 5.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public enum AnalyticSubperiodType
    {
        Month = 0,
        Week = 1,
        Day = 2,
        Hour = 3,
        Minute = 4,
        Quarter = 5,
        FifteenMinutes = 6,
        FiveMinutes = 7,
        Default = 8
    }
}
