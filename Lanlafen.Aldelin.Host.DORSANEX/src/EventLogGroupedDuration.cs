/*
 * Holds an overall duration fixed at construction, plus a list of per-event duration items that
 * starts empty and is filled by callers.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EventLogGroupedDuration
{
    public EventLogGroupedDuration(TimeSpan overallDuration)
    {
        OverallDuration = overallDuration;
    }

    public TimeSpan OverallDuration { get; }
    public List<EventLogGroupedDurationItem> Items { get; } = [];
}
