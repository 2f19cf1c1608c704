/*
 * Produces a work center's machine-state timeline over a time window as a stream of records with
 * no holes: stored equipment state records are clipped to the window, and the time they leave
 * uncovered is filled with Undefined entries that carry negative ids. The window is first cut back
 * to the clock's current time and to the last event timestamp. An overload limits the timeline to
 * a schedule's period and then intersects it with the schedule's segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Analytics.Core;
using Lanlafen.Orm;
using Lanlafen.Orm.Services;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Analytics.Providers.WorkCenterState;

public class WorkCenterStateRecordProvider(IDatabaseContext dbContext,
    ILastEventTimestampService lastEventTimestampService,
    IDateTimeOffsetProvider clock)
{
    /// <summary>
    /// If a schedule is given, the records are trimmed to its segments; if not, they pass through
    /// unchanged.
    /// </summary>
    public async IAsyncEnumerable<WorkCenterStateRecordModel> GetRecordsAsync(long workCenterId,
        DateTimeOffset from,
        DateTimeOffset to,
        WorkCenterScheduleSegments schedule,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // A schedule without a period yields an empty sequence, not the full from–to range.
        if (schedule != null && schedule.Period == null)
            yield break;

        // The schedule's period bounds replace from and to, so the caller's bounds only matter
        // when no schedule is given.
        var records = GetRecordsAsync(workCenterId, schedule?.Period?.Start ?? from, schedule?.Period?.End ?? to, cancellationToken);
        // Each overlap keeps the stored record's Id and Type but takes the start and end of that
        // overlap.
        if (schedule != null)
            records = records.IntersectAsync(schedule.ScheduleSegments,
                (a, b, start, end) =>
                    new WorkCenterStateRecordModel { Id = a.Id, Start = start, End = end, Type = a.Type },
                cancellationToken);

        await foreach (var item in records)
            yield return item;
    }

    /// <summary>
    /// Records come out ordered by start. For example, take a window of 08:00–12:00, a clock at
    /// 11:00 and a last event at 10:30; the window becomes 08:00–10:30. A record spanning
    /// 07:00–08:30 yields 08:00–08:30. A record for 09:00–09:45 then yields gap -1 (08:30–09:00)
    /// followed by itself, and gap -2 fills 09:45–10:30.
    /// </summary>
    public async IAsyncEnumerable<WorkCenterStateRecordModel> GetRecordsAsync(long workCenterId,
        DateTimeOffset from,
        DateTimeOffset to,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        to = to > clock.Now ? clock.Now : to;
        if (from >= to)
            yield break;

        var lastTimestamp = await lastEventTimestampService.GetLastEventTimestampOrDefaultAsync(workCenterId, cancellationToken);
        // With no recorded event, the window end is taken as it stands.
        var endTotal = lastTimestamp ?? to;
        if (endTotal <= from)
        {
            // All events predate the window, so the whole window is reported as one Undefined entry
            // with id -1.
            yield return new WorkCenterStateRecordModel { Id = -1, Start = from, End = to, Type = MachineStateType.Undefined };
            yield break;
        }
        to = to > endTotal ? endTotal : to;
        if (from >= to)
            yield break;

        var now = from;
        // This finds the state that was already active at from, meaning the latest record that
        // started before it.
        var dbStateRecord = await dbContext.Session.Query.All<EquipmentStateRecord>()
            .Where(x => x.Equipment.Id == workCenterId && x.StartDate < from)
            .OrderByDescending(x => x.StartDate)
            .Select(x => new
            {
                x.Id,
                x.StartDate,
                x.EndDate,
                x.Type
            })
            .FirstOrDefaultAsync(cancellationToken);
        if (dbStateRecord != null)
        {
            // An open record (null EndDate) runs to the window end.
            var end = dbStateRecord.EndDate == null || dbStateRecord.EndDate > to ? to : dbStateRecord.EndDate.Value;
            if (end > from)
            {
                var record = new WorkCenterStateRecordModel
                {
                    Id = dbStateRecord.Id,
                    Start = from,
                    End = end,
                    Type = dbStateRecord.Type
                };
                now = record.End;
                yield return record;
                // An open record reaches to, so nothing can follow it.
                if (!dbStateRecord.EndDate.HasValue)
                    yield break;
            }
        }

        var records = dbContext.Session.Query.All<EquipmentStateRecord>()
                .Where(x => x.Equipment.Id == workCenterId && x.StartDate >= from &&
                                x.StartDate < to)
                .OrderBy(x => x.StartDate)
                .Select(x => new WorkCenterStateRecordModel
                {
                    Id = x.Id,
                    Start = x.StartDate,
                    End = x.EndDate == null || x.EndDate > to ? to : x.EndDate.Value,
                    Type = x.Type
                })
                .AsAsyncEnumerable()
            ;
        // Gap ids count down from -1 to keep them apart from stored ids. They can repeat the -1 of
        // the whole-window Undefined entry only across separate calls.
        var gapId = -1;
        await foreach (var item in records.WithCancellation(cancellationToken))
        {
            // When a stored record starts after the current position, the hole between them is
            // filled with an Undefined entry first.
            if (now < item.Start)
            {
                yield return new WorkCenterStateRecordModel
                {
                    Id = gapId--,
                    Start = now,
                    End = item.Start,
                    Type = MachineStateType.Undefined
                };
                yield return item;
                now = item.End;
            }
            else
            {
                // A record that starts at or before the current position is passed on without a
                // gap.
                yield return item;
                now = item.End;
            }
        }

        // This is reached when the last record ends at or after to, so no trailing gap is needed.
        if (now >= to)
            yield break;

        // Trailing time after the last stored record up to to is filled with Undefined.
        yield return new WorkCenterStateRecordModel
        {
            Id = gapId--,
            Start = now,
            End = to,
            Type = MachineStateType.Undefined
        };
    }
}
