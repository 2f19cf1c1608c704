/*
 * Builds a timeline of machine-state records for one work-center channel over a time window,
 * optionally clipped to a schedule. The schedule overload swaps the window for the schedule
 * period, calls the plain overload, then intersects its output with the schedule segments. The
 * plain overload clamps the window to the current time and to the channel's last event timestamp.
 * It then emits the record already running at the window start and streams stored records that
 * start inside the window. Gaps before, between and after them are filled with synthetic
 * SwitchedOff records that carry negative ids.
 */
using System.Runtime.CompilerServices;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.DORSANEX.Host.Analytics.Core;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Host.Analytics.Providers.ChannelState;

public class ChannelStateRecordProvider
{
    private readonly IDatabaseContext dbContext;
    private readonly IDateTimeOffsetProvider clock;
    private readonly ILastEventTimestampService lastEventTimestampService;

    public async IAsyncEnumerable<ChannelStateRecordModel> GetRecordsAsync(
        long workCenterId,
        int channel,
        DateTimeOffset from,
        DateTimeOffset to,
        WorkCenterScheduleSegments schedule,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // A schedule with a null Period yields nothing, while a null schedule keeps the given from
        // and to.
        if (schedule is { Period: null })
            yield break;

        var fromWithEquipmentSchedule = schedule?.Period?.Start ?? from;
        var toWithEquipmentSchedule = schedule?.Period?.End ?? to;

        var records = GetRecordsAsync(workCenterId, channel, fromWithEquipmentSchedule, toWithEquipmentSchedule, cancellationToken);

        if (schedule != null)
        {
            // The lambda keeps each record's id and type but takes the start and end it is handed
            // for the overlap with a segment.
            records = records.IntersectAsync(
                schedule.ScheduleSegments,
                (a, b, start, end) => new ChannelStateRecordModel {
                    Id = a.Id,
                    Start = start,
                    End = end,
                    Type = a.Type
                },
                cancellationToken);
        }

        await foreach (var record in records)
            yield return record;
    }

    public async IAsyncEnumerable<ChannelStateRecordModel> GetRecordsAsync(
        long workCenterId,
        int channel,
        DateTimeOffset from,
        DateTimeOffset to,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // Capping at the clock's current time keeps future time out of the output.
        to = to > clock.Now ? clock.Now : to;

        if (from >= to)
            yield break;

        // The cast to Guid? makes FirstOrDefaultAsync return null instead of an empty Guid when no
        // equipment matches, so the exception is thrown.
        var driverIdentifier = (await dbContext.Session.Query.All<Equipment>()
                                   .Where(x => x.Id == workCenterId)
                                   .Select(x => (Guid?)x.DriverIdentifier)
                                   .FirstOrDefaultAsync(cancellationToken))
                               ?? throw new EquipmentNotFoundException(workCenterId);

        // With no recorded last event, startedAt falls back to to, so the clamp below changes
        // nothing.
        var startedAt = await lastEventTimestampService.GetLastEventTimestampOrDefaultAsync(driverIdentifier, "Machine state", channel, cancellationToken)
                        ?? to;

        // If the last event is at or before from, the whole window becomes one SwitchedOff record.
        // For example, with from 10:00, to 12:00 and startedAt 09:00, the output is a single
        // record from 10:00 to 12:00.
        if (startedAt <= from) {
            yield return new ChannelStateRecordModel { Id = -1, Start = from, End = to, Type = MachineStateType.SwitchedOff };

            yield break;
        }

        // Time after the last event is not reported.
        to = to > startedAt ? startedAt : to;

        if (from >= to)
            yield break;

        var fromWithRecord = from;

        // This is the latest record that started before the window and may still be running at
        // from.
        var lastRecord = await dbContext.Session.Query.All<MachineStateRecord>()
            .Where(x => x.DriverIdentifier == driverIdentifier)
            .Where(x => x.Number == channel)
            .Where(x => x.StartDate < from)
            .OrderByDescending(x => x.StartDate)
            .Select(x => new {
                x.Id,
                x.StartDate,
                x.EndDate,
                x.Type
            })
            .FirstOrDefaultAsync(cancellationToken);

        if (lastRecord != null)
        {
            // An open-ended end, or one past to, is cut back to to.
            var lastEndDate = lastRecord.EndDate == null || lastRecord.EndDate > to
                ? to
                : lastRecord.EndDate.Value;

            if (lastEndDate > from)
            {
                var lastChannelStateModel = new ChannelStateRecordModel {
                    Id = lastRecord.Id,
                    Start = from,
                    End = lastEndDate,
                    Type = lastRecord.Type
                };

                fromWithRecord = lastChannelStateModel.End;

                yield return lastChannelStateModel;

                // An open record already fills the window up to to, so nothing can follow it.
                if (lastRecord.EndDate == null)
                    yield break;
            }
        }

        var records = dbContext.Session.Query.All<MachineStateRecord>()
            .Where(x => x.DriverIdentifier == driverIdentifier)
            .Where(x => x.Number == channel)
            .Where(x => x.StartDate >= from && x.StartDate < to)
            .OrderBy(x => x.StartDate)
            .Select(x => new ChannelStateRecordModel
            {
                Id = x.Id,
                Start = x.StartDate,
                End = x.EndDate == null || x.EndDate > to ? to : x.EndDate.Value,
                Type = x.Type
            })
            .AsAsyncEnumerable()
            .GetAsyncEnumerator(cancellationToken);

        await using var enumerator = records;
        // Filler ids start at -1 and decrease, so each synthetic record in one call gets a
        // distinct id.
        var synteticId = -1;

        while (await records.MoveNextAsync())
        {
            // Example: if the cursor is at 10:30 and the next record starts at 10:45, a
            // SwitchedOff filler from 10:30 to 10:45 is emitted first.
            if (fromWithRecord < records.Current.Start) {
                yield return new ChannelStateRecordModel {
                    Id = synteticId--,
                    Start = fromWithRecord,
                    End = records.Current.Start,
                    Type = MachineStateType.SwitchedOff
                };
            }

            yield return enumerator.Current;

            // The cursor moves to the end of the emitted record, so the next gap is measured from
            // there.
            fromWithRecord = records.Current.End;
        }

        // This closes the remaining tail of the window after the last stored record.
        if (fromWithRecord < to)
            yield return new ChannelStateRecordModel {
                Id = synteticId--,
                Start = fromWithRecord,
                End = to,
                Type = MachineStateType.SwitchedOff
            };
    }

    public ChannelStateRecordProvider(
        IDatabaseContext dbContext,
        IDateTimeOffsetProvider clock,
        ILastEventTimestampService lastEventTimestampService)
    {
        this.dbContext = dbContext;
        this.clock = clock;
        this.lastEventTimestampService = lastEventTimestampService;
    }
}
