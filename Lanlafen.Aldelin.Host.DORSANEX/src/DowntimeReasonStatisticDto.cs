/*
 * Totals for one reason: Count of segments, and Duration summed in seconds, with open segments
 * measured up to the work centre's last event or now.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class DowntimeReasonStatisticDto
{
    public required ReferenceBookReasonsOfDowntimeDto Reason { get; set; }

    public required double Duration { get; set; }

    public required int Count { get; set; }
}
