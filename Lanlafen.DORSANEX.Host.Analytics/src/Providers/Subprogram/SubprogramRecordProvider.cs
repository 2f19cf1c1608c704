/*
 * Streams the subprogram run intervals for one equipment channel over a time window, with the
 * window clipped to the current time and to the last known "NC program" event for that channel.
 * The schedule-aware overload narrows the window to the schedule period and passes the stream
 * through IntersectAsync with the schedule segments. The plain overload looks up the equipment's
 * driver identifier. It then emits the run already in progress at the window start, followed by
 * the runs that begin inside the window, in start order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Host.Analytics.Core;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Analytics.Providers.Subprogram
{
    public class SubprogramRecordProvider
    {
        private readonly IDatabaseContext dbContext;
        private readonly IDateTimeOffsetProvider clock;
        private readonly ILastEventTimestampService lastEventTimestampService;

        public async IAsyncEnumerable<SubprogramRecordModel> GetRecordsAsync(long workCenterId, int channel, DateTimeOffset from, DateTimeOffset to, WorkCenterScheduleSegments schedule,
            [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            // A schedule without a period yields nothing, while a null schedule leaves the
            // caller's window unchanged.
            if (schedule is not null && schedule.Period is null)
                yield break;

            // When the schedule has a period, its bounds replace the requested from and to
            // entirely.
            from = schedule?.Period?.Start ?? from;
            to = schedule?.Period?.End ?? to;
            var records = GetRecordsAsync(workCenterId, channel, from, to, cancellationToken);
            if (schedule is not null)
            {
                // Each output item keeps the record's Id and subprogram name but takes the start
                // and end that IntersectAsync passes in.
                records = records.IntersectAsync(schedule.ScheduleSegments, (a, b, start, end) => new SubprogramRecordModel()
                {
                    Id = a.Id,
                    Start = start,
                    End = end,
                    SubprogramName = a.SubprogramName,
                }, cancellationToken);
            }

            await foreach (var record in records)
            {
                yield return record;
            }
        }

        public async IAsyncEnumerable<SubprogramRecordModel> GetRecordsAsync(long workCenterId, int channel, DateTimeOffset from, DateTimeOffset to,
            [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            var fixedFrom = from;
            var fixedTo = to;

            // The window may not reach past now; for example, from 10:00 and to 12:00 with now at
            // 11:00 gives 10:00 to 11:00.
            fixedTo = fixedTo > clock.Now ? clock.Now : fixedTo;
            if (fixedFrom >= fixedTo)
            {
                yield break;
            }

            var equipment = dbContext.Session.Query.All<Equipment>().Where(x => x.Id == workCenterId);
            // The cast to Guid? makes a missing equipment row come back as null, which then throws
            // instead of yielding a default Guid.
            var driverIdentifier = (await equipment.Select(x => (Guid?)x.DriverIdentifier).FirstOrDefaultAsync(cancellationToken)) ??
                throw new EquipmentNotFoundException(workCenterId);

            // Without a known event timestamp the window keeps its end; otherwise it is cut at
            // that timestamp.
            var lastKnownProgramEndTime = await lastEventTimestampService.GetLastEventTimestampOrDefaultAsync(driverIdentifier, "NC program", channel, cancellationToken) ?? fixedTo;
            fixedTo = fixedTo > lastKnownProgramEndTime ? lastKnownProgramEndTime : fixedTo;
            if (fixedFrom >= fixedTo)
            {
                yield break;
            }

            // The latest record that started before the window is the only candidate for a run
            // still active at fixedFrom.
            var mostRecentSubProgram = await dbContext.Session.Query.All<SubProgramRecord>()
                .Where(x => x.DriverIdentifier == driverIdentifier)
                .Where(x => x.Number == channel)
                .Where(x => x.StartDate < fixedFrom)
                .OrderByDescending(x => x.StartDate)
                .Select(x => new
                {
                    x.Id,
                    x.StartDate,
                    x.EndDate,
                    x.SubProgram
                })
                .FirstOrDefaultAsync(cancellationToken);

            if (mostRecentSubProgram is not null)
            {
                // A null EndDate fails the comparison, stays null and becomes fixedTo. For a 10:00
                // to 11:00 window, an end of 10:30 emits 10:00 to 10:30, while an end of 9:50
                // emits nothing.
                var endDate = mostRecentSubProgram.EndDate > fixedTo ? fixedTo : mostRecentSubProgram.EndDate;
                endDate = endDate ?? fixedTo;
                if (endDate > fixedFrom)
                {
                    yield return new SubprogramRecordModel
                    {
                        Id = mostRecentSubProgram.Id,
                        Start = fixedFrom,
                        End = endDate!.Value,
                        SubprogramName = mostRecentSubProgram.SubProgram
                    };
                    // An open record counts as running to the window end, so later records are not
                    // read.
                    if (mostRecentSubProgram.EndDate is null)
                        yield break;
                }
            }

            // This takes records starting in the range [fixedFrom, fixedTo) in ascending start
            // order. Open or overflowing ends are clipped to fixedTo inside the query.
            await foreach (var entry in dbContext.Session.Query.All<SubProgramRecord>()
                .Where(x => x.DriverIdentifier == driverIdentifier)
                .Where(x => x.Number == channel)
                .Where(x => x.StartDate >= fixedFrom && x.StartDate < fixedTo)
                .OrderBy(x => x.StartDate)
                .Select(x => new SubprogramRecordModel
                {
                    Id = x.Id,
                    Start = x.StartDate,
                    End = x.EndDate == null ? fixedTo : x.EndDate > fixedTo ? fixedTo : x.EndDate!.Value,
                    SubprogramName = x.SubProgram
                })
                .AsAsyncEnumerable()
                .WithCancellation(cancellationToken))
            {
                yield return entry;
            }
        }

        public SubprogramRecordProvider(IDatabaseContext dbContext, IDateTimeOffsetProvider clock, ILastEventTimestampService lastEventTimestampService)
        {
            this.dbContext = dbContext;
            this.clock = clock;
            this.lastEventTimestampService = lastEventTimestampService;
        }
    }
}
