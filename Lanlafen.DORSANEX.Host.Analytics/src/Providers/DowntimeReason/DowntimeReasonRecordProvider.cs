using System.Runtime.CompilerServices;

using Microsoft.Extensions.DependencyInjection;

using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Analytics.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Orm;
using DowntimeReasonEntity = Lanlafen.Aldelin.Host.DORSANEX.DowntimeReason;

namespace Lanlafen.DORSANEX.Host.Analytics.Providers.DowntimeReason;


/// <summary>
/// Streams a work center's downtime periods, optionally clipped to the shift schedule.
/// </summary>
public class DowntimeReasonRecordProvider
{
    private readonly IDatabaseContext dbContext;
    private readonly ILastEventTimestampService lastEventTimestampService;
    private readonly IDateTimeOffsetProvider clock;


    public async IAsyncEnumerable<DowntimeReasonRecordModel> GetRecordsAsync(
        long workCenterId,
        DateTimeOffset from,
        DateTimeOffset to,
        WorkCenterScheduleSegments schedule,
        IReadOnlyCollection<DowntimeStatus> downtimeStatuses,
        IReadOnlyCollection<MachineStateType> machineStateTypes,
        IReadOnlyCollection<long> downtimeReasonIds,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // A schedule without a period means no shift falls in the range, so nothing is returned.
        if (schedule is not null && schedule.Period is null)
        {
            yield break;
        }

        // With a schedule, the database is queried over the schedule's period rather than the
        // requested range.
        var adjustedFrom = schedule?.Period?.Start ?? from;
        var adjustedTo = schedule?.Period?.End ?? to;

        var query = GetRecordsAsync(workCenterId, adjustedFrom, adjustedTo, downtimeStatuses, machineStateTypes, downtimeReasonIds, cancellationToken);

        if (schedule is not null)
        {
            // Each record is cut into the parts that overlap schedule segments; one record may
            // yield several pieces, keeping its Id, status and reason.
            query = query.IntersectAsync(schedule.ScheduleSegments, (a, b, start, end) => new DowntimeReasonRecordModel {
                Id = a.Id,
                Start = start,
                End = end,
                Status = a.Status,
                DowntimeReasonId = a.DowntimeReasonId
            }, cancellationToken);
        }

        await foreach (var record in query)
        {
            yield return record;
        }
    }


    /// <summary>
    /// Unclipped query: one pass per listed status in the given order; a status listed twice is
    /// emitted twice. The records are the host's DowntimeReason segments: Finished ones carry the
    /// chosen reason (Categorized in the version this was written for), Active ones still wait for
    /// one (Uncategorized). That version's Undefined periods (gaps computed from machine states,
    /// production rules and changeover records) have no status in this host's DowntimeStatus and
    /// are not produced.
    /// </summary>
    public async IAsyncEnumerable<DowntimeReasonRecordModel> GetRecordsAsync(
        long workCenterId,
        DateTimeOffset from,
        DateTimeOffset to,
        IReadOnlyCollection<DowntimeStatus> downtimeStatuses,
        IReadOnlyCollection<MachineStateType> machineStateTypes,
        IReadOnlyCollection<long> downtimeReasonIds,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // Keeps records that start in [from, to), end in [from, to), or span the whole range (an
        // open record still runs), so partial overlaps at either edge are included.
        var downtimeRecords = dbContext.Session.Query
            .All<DowntimeReasonEntity>()
            .Where(a => a.Equipment.Id == workCenterId)
            .Where(a => (a.StartDate >= from && a.StartDate < to) || (a.EndDate >= from && a.EndDate < to) || (a.StartDate < from && (a.EndDate == null || a.EndDate >= to)));

        // An empty reason list means no reason filter.
        if (downtimeReasonIds.Count > 0)
        {
            downtimeRecords = downtimeRecords.Where(a => a.Reason != null && downtimeReasonIds.Contains(a.Reason.Id));
        }

        // An empty state type list means no state filter; otherwise a downtime is kept only if
        // the machine state record it belongs to is of a listed type.
        if (machineStateTypes.Count > 0)
        {
            downtimeRecords = downtimeRecords.Where(a => machineStateTypes.Contains(a.DowntimeInfo.Record.Type));
        }

        // A downtime still open ends now, or at the range end if that comes first.
        var openEnd = to > clock.Now ? clock.Now : to;

        // Only Finished (categorized) and Active (uncategorized) are handled here; any other
        // status adds nothing.
        foreach (var a in downtimeStatuses)
        {
            switch (a)
            {
                case DowntimeStatus.Finished:
                {
                    var query = downtimeRecords.Where(_ => _.Status == DowntimeStatus.Finished).OrderBy(_ => _.StartDate);

                    await foreach (var downtime in query.AsAsyncEnumerable().WithCancellation(cancellationToken).ConfigureAwait(false))
                    {
                        yield return new() {
                            Id = downtime.Id,
                            Start = downtime.StartDate,
                            End = downtime.EndDate ?? openEnd,
                            DowntimeReasonId = downtime.Reason.Id,
                            Status = DowntimeStatus.Finished
                        };
                    }
                }
                break;

                case DowntimeStatus.Active:
                {
                    // Uncategorized means no classification, even though a default reason is set,
                    // so these always report reason 0.
                    var query = downtimeRecords.Where(_ => _.Status == DowntimeStatus.Active).OrderBy(_ => _.StartDate);

                    await foreach (var downtime in query.AsAsyncEnumerable().WithCancellation(cancellationToken).ConfigureAwait(false))
                    {
                        yield return new() {
                            Id = downtime.Id,
                            Start = downtime.StartDate,
                            End = downtime.EndDate ?? openEnd,
                            DowntimeReasonId = 0,
                            Status = DowntimeStatus.Active
                        };
                    }
                }
                break;
            }
        }
    }


    public DowntimeReasonRecordProvider(IDatabaseContext dbContext, ILastEventTimestampService lastEventTimestampService, IDateTimeOffsetProvider clock)
    {
        this.dbContext = dbContext;
        this.lastEventTimestampService = lastEventTimestampService;
        this.clock = clock;
    }
}
