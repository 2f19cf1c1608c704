/*
 * Request for the downtimes-with-statistics query: work centres by id or by group, a reason
 * filter, an unclassified-only flag, a period given by type and number or by explicit dates, and
 * optional paging.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DowntimesWithStatisticsRequest
{
    public EquipmentStaffRole EquipmentStaffRole { get; set; }

    public long[]? WorkCenterIds { get; set; }

    public long[]? WorkCenterGroupIds { get; set; }

    public long[]? DowntimeReasonIds { get; set; }

    public bool ShowUnclassifiedOnly { get; set; }

    public FilterPeriodType PeriodType { get; set; }

    public int PeriodNumber { get; set; }

    public DateTimeOffset? DateFrom { get; set; }

    public DateTimeOffset? DateUntil { get; set; }

    public int? Skip { get; set; }

    public int? Take { get; set; }
}
