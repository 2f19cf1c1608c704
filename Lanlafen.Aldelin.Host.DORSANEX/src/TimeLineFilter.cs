/*
 * Extends the base event log filter with a list of timeline types.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class TimeLineFilter : EventLogBaseFilter
{
    public List<TimeLineType> TimeLineTypes { get; set; }
}
