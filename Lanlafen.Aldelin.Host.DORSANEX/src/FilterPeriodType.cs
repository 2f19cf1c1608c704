/*
 * Ways a filter period is chosen: fixed, last-N, shift-based or relative. The numbers run
 * implicitly from Day as 0, so adding a member other than at the end renumbers the ones after it.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public enum FilterPeriodType
    {
        Day,
        WorkWeek,
        Week,
        Month,
        CustomPeriod,
        LastNHours,
        LastNDays,
        LastNMinutes,
        Today,
        Yesterday,
        CurrentShift,
        PreviousShift,
        LastSelectedShift,
        CurrentWeek,
        CurrentMonth,
        MinusNDaysWithTime,
        RelativePeriod
    }
}
