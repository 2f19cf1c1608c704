/*
 * Aggregates over all matching segments in the period: one entry per reason in StatisticsData,
 * plus counts and durations in seconds for the whole set and for its Active (unclassified) part.
 * The totals include the unclassified figures.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class DowntimesStatistics
{
    public required IReadOnlyCollection<DowntimeReasonStatisticDto> StatisticsData { get; set; }

    public required int UnclassifiedDowntimesCount { get; set; }

    public required double UnclassifiedDowntimesDuration { get; set; }

    public required int TotalDowntimesCount { get; set; }

    public required double TotalDowntimesDuration { get; set; }
}
