/*
 * One page of downtime rows; TotalCount counts every matching row before Skip and Take are
 * applied.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DowntimesDataWithTotalCount
{
    public required int TotalCount;
    public required DowntimeReasonSegmentDto[] Data { get; set; }
}
