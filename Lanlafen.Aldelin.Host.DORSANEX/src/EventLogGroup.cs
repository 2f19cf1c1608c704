/*
 * Names a group of event log entries and lists them; each entry's type must carry a date period.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EventLogGroup<T>
  where T : IHasDatePeriod
{
    public string EventLogId { get; set; }
    public string EventName { get; set; }
    public List<T> EventList { get; set; }
}
