/*
 * Schedule action payloads. An abstract base carries the schedule id, a change action adds a date
 * window and its intervals, and a removal action carries nothing beyond the id.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public abstract class ScheduleActionDto
{
    public long ScheduleId { get; }

    public ScheduleActionDto(long scheduleId)
    {
        ScheduleId = scheduleId;
    }
}

public class ScheduleChangeActionDto : ScheduleActionDto
{
    public DateTimeOffset FromDate { get; }

    public DateTimeOffset ToDate { get; }

    /// <summary>
    /// The constructor stores the caller's list reference, not a copy, so later changes the caller
    /// makes to that list show up here.
    /// </summary>
    public List<ScheduleIntervalModel> Intervals { get; }


    public ScheduleChangeActionDto(long scheduleId, DateTimeOffset fromDate,
        DateTimeOffset toDate, List<ScheduleIntervalModel> intervals)
        : base(scheduleId)
    {
        FromDate = fromDate;
        ToDate = toDate;
        Intervals = intervals;
    }
}

/// <summary>
/// Only ScheduleId is carried. A removal needs no dates or intervals.
/// </summary>
public class ScheduleRemovedActionDto : ScheduleActionDto
{
    public ScheduleRemovedActionDto(long scheduleId)
        : base(scheduleId)
    {
    }
}
