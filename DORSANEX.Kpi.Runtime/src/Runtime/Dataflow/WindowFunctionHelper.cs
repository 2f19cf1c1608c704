/*
 * Calendar arithmetic for windows aligned to multiples of a width or step counted from midnight of
 * the value's own day and offset, plus a duration sum.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace DORSANEX.Kpi.Runtime.Dataflow;

public static class WindowFunctionHelper
{
    static (TimeSpan dayMoment, DateTimeOffset day) SplitToDay(DateTimeOffset moment)
    {
        var timeOfDay = moment.TimeOfDay;
        return (timeOfDay, moment - timeOfDay);
    }

    /// <summary>
    /// Moves the end to the first step boundary strictly after it and derives the start from the
    /// width; with step 60, 10:05:00 becomes 10:06:00. Boundaries restart at each midnight.
    /// </summary>
    public static void GetNextWindow(
        ref DateTimeOffset currentWindowStart,
        ref DateTimeOffset currentWindowEnd,
        int widthSeconds,
        int stepSeconds)
    {
        var (dayMoment, day) = SplitToDay(currentWindowEnd);
        var stepsCompleted = Math.Floor(dayMoment.TotalSeconds / stepSeconds);
        var endExcess = ((stepsCompleted + 1) * stepSeconds);

        currentWindowEnd = day.AddSeconds(endExcess);
        currentWindowStart = currentWindowEnd.AddSeconds(-widthSeconds);
    }


    /// <summary>
    /// Same rounding with the width: the first width boundary strictly after the given end.
    /// </summary>
    public static DateTimeOffset GetNextWindowStart(DateTimeOffset currentWindowEnd, int widthSeconds)
    {
        var (dayMoment, day) = SplitToDay(currentWindowEnd);
        var stepsCompleted = Math.Floor(dayMoment.TotalSeconds / widthSeconds);
        var endExcess = ((stepsCompleted + 1) * widthSeconds);

        return day.AddSeconds(endExcess);
    }

    /// <summary>
    /// Last width boundary strictly before recentTime: with width 3600, 10:30 gives 10:00 and 10:00
    /// gives 09:00.
    /// </summary>
    public static DateTimeOffset GetLastWindowStart(
        DateTimeOffset recentTime,
        int widthSeconds)
    {
        var (dayMoment, day) = SplitToDay(recentTime);
        var stepsCompleted = Math.Ceiling(dayMoment.TotalSeconds / widthSeconds);
        var startExcess = (stepsCompleted - 1) * widthSeconds;

        return day + TimeSpan.FromSeconds(startExcess);
    }

    /// <summary>
    /// Every interval needs an End, since End.Value is read.
    /// </summary>
    public static TimeSpan GetTotalDuration<T>(IEnumerable<Interval<T>> windowContent)
    {
        return windowContent.Aggregate(
            TimeSpan.Zero,
            (sum, i) => sum + (i.End.Value - i.Start)
        );
    }
}
