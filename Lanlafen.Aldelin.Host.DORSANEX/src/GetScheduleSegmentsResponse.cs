/*
 * Response pairing the requested work center ids with the time periods returned for them.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[JsonExcludeTypeInfo]
public class GetScheduleSegmentsResponse
{
    public required long[] WorkCenterIds { get; set; }
    public required TimePeriod[] Periods { get; set; }
}
