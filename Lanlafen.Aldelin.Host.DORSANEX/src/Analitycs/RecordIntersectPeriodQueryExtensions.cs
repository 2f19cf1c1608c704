/*
 * Adds a filter to a query that keeps the records whose span overlaps the period from startDate up
 * to endDate. There is one overload per record type, and each reads that type's own start and end
 * fields. A null end counts as still running. Each method returns IQueryable, so the condition
 * becomes part of the query and runs only when the query is enumerated.
 */
using System;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

public static class RecordIntersectPeriodQueryExtensions
{
    /// <summary>
    /// Both bounds are strict. For a period of 08:00 to 16:00, a record from 06:00 to 08:00 or one
    /// starting at 16:00 is left out. A record from 07:00 to 09:00, or one starting at 15:00 with
    /// no end, is kept.
    /// </summary>
    public static IQueryable<DowntimeReason> WhichIntersectPeriod(this IQueryable<DowntimeReason> query,
        DateTimeOffset startDate, DateTimeOffset endDate)
    {
        return query.Where(x => x.StartDate < endDate && (x.EndDate == null || x.EndDate > startDate));
    }

    public static IQueryable<ServerStatusRecord> WhichIntersectPeriod(this IQueryable<ServerStatusRecord> query,
        DateTimeOffset startDate, DateTimeOffset endDate)
    {
        return query.Where(x => x.StartDate < endDate && (x.EndDate == null || x.EndDate > startDate));
    }

    /// <summary>
    /// Jobs are matched on their actual start and end, not on the scheduled ones.
    /// </summary>
    public static IQueryable<Job> WhichIntersectPeriod(this IQueryable<Job> query, DateTimeOffset startDate, DateTimeOffset endDate)
    {
        return query.Where(x => x.ActualStart < endDate && (x.ActualEnd == null || x.ActualEnd > startDate));
    }

    /// <summary>
    /// Cycle runs and operation runs use StartTime and EndTime, while the shift overloads below use
    /// Start and End.
    /// </summary>
    public static IQueryable<JobCycleRun> WhichIntersectPeriod(this IQueryable<JobCycleRun> query,
        DateTimeOffset startDate, DateTimeOffset endDate)
    {
        return query.Where(x => x.StartTime < endDate && (x.EndTime == null || x.EndTime > startDate));
    }

    public static IQueryable<JobOperationRun> WhichIntersectPeriod(this IQueryable<JobOperationRun> query,
        DateTimeOffset startDate, DateTimeOffset endDate)
    {
        return query.Where(x => x.StartTime < endDate && (x.EndTime == null || x.EndTime > startDate));
    }

    public static IQueryable<Ticket> WhichIntersectPeriod(this IQueryable<Ticket> query, DateTimeOffset startDate,
        DateTimeOffset endDate)
    {
        return query.Where(x => x.StartDate < endDate && (x.EndDate == null || x.EndDate > startDate));
    }

    public static IQueryable<ForemanShift> WhichIntersectPeriod(this IQueryable<ForemanShift> query,
        DateTimeOffset startDate, DateTimeOffset endDate)
    {
        return query.Where(x => x.Start < endDate && (x.End == null || x.End > startDate));
    }

    public static IQueryable<PersonalShift> WhichIntersectPeriod(this IQueryable<PersonalShift> query,
        DateTimeOffset startDate, DateTimeOffset endDate)
    {
        return query.Where(x => x.Start < endDate && (x.End == null || x.End > startDate));
    }

    public static IQueryable<IndicatorValidationRecord> WhichIntersectPeriod(
        this IQueryable<IndicatorValidationRecord> query,
        DateTimeOffset startDate, DateTimeOffset endDate)
    {
        return query.Where(x => x.StartDate < endDate && (x.EndDate == null || x.EndDate > startDate));
    }
}
