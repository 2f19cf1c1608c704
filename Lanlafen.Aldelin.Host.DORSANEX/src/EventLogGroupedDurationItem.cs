/*
 * Pairs an event and its name with a duration and a count for that event.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EventLogGroupedDurationItem
{
    public EventLogBaseAbstractModel Event { get; set; }
    public string EventName { get; set; }
    public TimeSpan Duration { get; set; }
    public int Count { get; set; }
}
