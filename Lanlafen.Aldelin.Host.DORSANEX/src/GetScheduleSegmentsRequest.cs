/*
 * Request body asking for schedule segments of the listed work centers, filtered by shifts,
 * between Start and End.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class GetScheduleSegmentsRequest
{
    public required long[] WorkCenterIds { get; set; }
    public required ShiftsFilter Shifts { get; set; }
    public required DateTimeOffset Start { get; set; }
    public required DateTimeOffset End { get; set; }
}
