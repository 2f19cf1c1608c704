/*
 * Snaps a timestamp to window boundaries counted in minutes from its own midnight, giving the
 * boundary strictly after or strictly before it.
 */
using System;

namespace DORSANEX.Kpi.Runtime.Dataflow;

public static class WindowHelper
{
    public static DateTimeOffset GetNextWindowTime(DateTimeOffset recentTime, int window)
    {
        var (timeOfDay, currentDay) = SplitToDay(recentTime);

        // For 10:07 with a window of 15, 607/15 floors to 40, and adding 1 gives 615 minutes,
        // which is 10:15; at exactly 10:15 the result is 10:30. Late times can roll into the next
        // day.
        var nextWindowSince = (Math.Floor(timeOfDay.TotalMinutes / window) + 1) * window;

        return currentDay + TimeSpan.FromMinutes(nextWindowSince);
    }

    public static DateTimeOffset GetLastWindowTime(DateTimeOffset recentTime, int window)
    {
        var (timeOfDay, currentDay) = SplitToDay(recentTime);

        // For 10:07, the ceiling is 41, and subtracting 1 gives 10:00; at exactly midnight the
        // result is -15 minutes, on the previous day.
        var lastWindowSince = (Math.Ceiling(timeOfDay.TotalMinutes / window) - 1) * window;

        return currentDay + TimeSpan.FromMinutes(lastWindowSince);
    }

    private static (TimeSpan timeOfDay, DateTimeOffset currentDay) SplitToDay(DateTimeOffset recentTime)
    {
        var timeOfDay = recentTime.TimeOfDay;
        // This is midnight in the value's own offset.
        var currentDay = recentTime - timeOfDay;

        return (timeOfDay, currentDay);
    }
}
