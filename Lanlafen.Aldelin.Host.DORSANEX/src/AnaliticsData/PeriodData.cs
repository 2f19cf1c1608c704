/*
 * Describes a time span whose end may be null. One constructor works out the duration and the
 * other stores a given duration without checking it.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData;

public class PeriodData
{
    public PeriodData(DateTimeOffset start, DateTimeOffset? end)
    {
        Start = start;
        End = end;
        // A period with no end counts as zero long. A start of 08:00 and an end of 10:30 give
        // 2:30.
        Duration = end.HasValue ? end.Value - start : TimeSpan.Zero;
    }

    public PeriodData(DateTimeOffset start, DateTimeOffset? end, TimeSpan duration)
    {
        Start = start;
        End = end;
        Duration = duration;
    }

    public DateTimeOffset Start { get; }
    public DateTimeOffset? End { get; }

    public TimeSpan Duration { get; }
}
