using System.Runtime.CompilerServices;

using Microsoft.Extensions.DependencyInjection;

using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Analytics.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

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
            query = query.IntersectAsync(schedule.ScheduleSegments, (a, b, start, end) => new() {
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
    /// Unclipped query. Undefined periods come first, then one pass per listed status in the given
    /// order; a status listed twice is emitted twice.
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
        // Keeps records that start in [from, to), end in [from, to), or span the whole range, so
        // partial overlaps at either edge are included.
        var downtimeRecords = dbContext
            .DowntimeRecords
            .Where(a => a.Downtime!.WorkCenterId == workCenterId && a.Downtime.MachineState!.MachineId == workCenterId)
            .Where(a => (a.Start >= from && a.Start < to) || (a.End >= from && a.End < to) || (a.Start < from && a.End >= to));

        // An empty reason list means no reason filter. A record matches if either its root reason
        // or its classification is in the list.
        if (downtimeReasonIds.Count > 0)
        {
            downtimeRecords =
                downtimeRecords.Where(a => a.RootReasonId != null && downtimeReasonIds.Contains(a.RootReasonId.AssumeNotNull()) ||
                a.ClassificationId != null && downtimeReasonIds.Contains(a.ClassificationId.AssumeNotNull()));
        }

        var machineStateQuery = dbContext
            .MachineStates
            .Where(x => x.MachineId == workCenterId)
            .StartAtOrAfterComparedTo(from)
            .OrderBy(x => x.Start);

        // Undefined periods are the gaps with no downtime record, computed from machine states,
        // production rules, downtime and changeover records up to the last cycle control event.
        if (downtimeStatuses.Contains(DowntimeStatus.Undefined))
        {
            var calculatedDowntimeRecord = downtimeRecords.ToCalculatedDowntimeRecord();

            var undefinedRecordsQuery = dbContext
                .GetRecordsAsync(
                    from,
                    to,
                    lastEventTimestampService.GetLastEventTimestamp(SensorGroup.CycleControl),
                    dbContext.GetMachineStateBoundaries(from, to, machineStateQuery),
                    dbContext.GetMachines().Where(x => x.WorkCenterId == workCenterId),
                    machineStateQuery,
                    dbContext.MachineStateProductionRules.Where(x => x.ProductionRule!.MachineId == workCenterId),
                    downtimeRecords,
                    dbContext.ChangeoverRecords.Where(x => x.Changeover!.MachineId == workCenterId));

            // Undefined periods have no reason, so their reason id is 0.
            await foreach (var record in undefinedRecordsQuery.Select(_ => new DowntimeReasonRecordModel {
                        Id = _.Id,
                        Start = _.Start,
                        End = _.End,
                        Status = DowntimeStatus.Undefined,
                        DowntimeReasonId = 0
                    })
                    .OrderBy(_ => _.Start)
                    .ToAsyncEnumerable()
                    .WithCancellation(cancellationToken)
                    .ConfigureAwait(false))
            {
                yield return record;
            }
        }


        // Only Categorized and Uncategorized are handled here; Undefined was emitted above and any
        // other status adds nothing.
        foreach (var a in downtimeStatuses)
        {
            switch (a)
            {
                case DowntimeStatus.Categorized:
                {
                    var query = downtimeRecords.Where(_ => _.ClassificationId != null);

                    // An empty state type list means no state filter; otherwise a downtime is kept
                    // only if a machine state of a listed type starts at exactly the same moment.
                    if (machineStateTypes.Count > 0)
                    {
                        var categorizedMachineStateTypes = machineStateQuery
                           .Where(_ => machineStateTypes.Contains(_.MachineStateType));
                        query = query.Join(categorizedMachineStateTypes, _ => _.Start, _ => _.Start, (downtime, machineState) => downtime);
                    }

                    await foreach (var downtime in query.ToAsyncEnumerable().WithCancellation(cancellationToken).ConfigureAwait(false))
                    {
                        yield return new() {
                            Id = downtime.Id,
                            Start = downtime.Start,
                            End = downtime.End,
                            DowntimeReasonId = downtime.ClassificationId.AssumeNotNull(),
                            Status = DowntimeStatus.Categorized
                        };
                    }
                }
                break;

                case DowntimeStatus.Uncategorized:
                {
                    // Uncategorized means no classification, even if a root reason is set, so
                    // these always report reason 0.
                    var query = downtimeRecords.Where(_ => _.ClassificationId == null);

                    if (machineStateTypes.Count > 0)
                    {
                        var uncategorizedMachineStateTypes = machineStateQuery
                           .Where(_ => machineStateTypes.Contains(_.MachineStateType));
                        query = query.Join(uncategorizedMachineStateTypes, _ => _.Start, _ => _.Start, (downtime, machineState) => downtime);
                    }

                    await foreach (var downtime in query.ToAsyncEnumerable().WithCancellation(cancellationToken).ConfigureAwait(false))
                    {
                        yield return new() {
                            Id = downtime.Id,
                            Start = downtime.Start,
                            End = downtime.End,
                            DowntimeReasonId = 0,
                            Status = DowntimeStatus.Uncategorized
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
