/*
 * Streams the control-program records of one work center and channel over a time window. The
 * window is cut off at the current time and at the last "NC program" event reported for the
 * equipment's driver. The overload that takes a schedule first narrows the window to the schedule
 * period. It then calls the plain overload and intersects the results with the schedule segments.
 * The plain overload first yields the program already running at the window start, then the
 * programs that start inside the window, in start order.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.Host.Analytics.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;
using System.Linq;

namespace Lanlafen.DORSANEX.Host.Analytics.Providers.ControlProgram
{
    public class ControlProgramRecordProvider
    {
        private readonly IDatabaseContext dbContext;
        private readonly IDateTimeOffsetProvider clock;
        private readonly ILastEventTimestampService lastEventTimestampService;

        public ControlProgramRecordProvider(IDatabaseContext dbContext, IDateTimeOffsetProvider clock, ILastEventTimestampService lastEventTimestampService)
        {
            this.dbContext = dbContext;
            this.clock = clock;
            this.lastEventTimestampService = lastEventTimestampService;
        }

        public async IAsyncEnumerable<ControlProgramRecordModel> GetRecordsAsync(
            long workCenterId,
            int channel,
            DateTimeOffset from,
            DateTimeOffset to,
            WorkCenterScheduleSegments schedule,
            [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            // A schedule with no period means no work, so nothing is yielded. A null schedule
            // skips all schedule handling and keeps the given window.
            bool noWork = schedule != null && schedule.Period == null;

            if (noWork)
            {
                yield break;
            }
            from = schedule?.Period?.Start ?? from;
            to = schedule?.Period?.End ?? to;
            var idsRecordsAsync = GetRecordsAsync(
                workCenterId,
                channel,
                from,
                to,
                cancellationToken);

            if (schedule != null)
            {
                // Each overlap becomes a new record that keeps the record's Id and MainProgram and
                // uses the start and end passed to the lambda.
                idsRecordsAsync = idsRecordsAsync.IntersectAsync(schedule.ScheduleSegments,
                    (a, b, start, end) =>
                        new ControlProgramRecordModel()
                        {
                            Id = a.Id,
                            Start = start,
                            End = end,
                            MainProgram = a.MainProgram,
                        },
                    cancellationToken: cancellationToken);
            }

            await foreach (var record in idsRecordsAsync)
            {
                yield return record;
            }
        }

        public async IAsyncEnumerable<ControlProgramRecordModel> GetRecordsAsync(
            long workCenterId,
            int channel,
            DateTimeOffset from,
            DateTimeOffset to,
            [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            var fr = from;
            // Caps the window end at the current time so that no future time is reported.
            var to2 = to > clock.Now ? clock.Now : to;
            if (fr >= to2)
            {
                yield break;
            }
            var driverIdentifier = await dbContext.Session.Query.All<Equipment>().Where(x => x.Id == workCenterId).Select(x => (Guid?)x.DriverIdentifier).FirstOrDefaultAsync(cancellationToken);
            // The nullable cast makes a missing equipment row come back as null, which raises
            // EquipmentNotFoundException.
            if (driverIdentifier == null)
            {
                throw new EquipmentNotFoundException(workCenterId);
            }
            var lastEventTimestamp = await lastEventTimestampService.GetLastEventTimestampOrDefaultAsync(driverIdentifier.Value, "NC program", channel, cancellationToken);
            // Keeps the earlier of the window end and the last event timestamp, and a null
            // timestamp leaves the end unchanged. For example, a window ending 12:00 with a last
            // event at 11:30 ends at 11:30.
            to2 = to2 > (lastEventTimestamp ?? to2) ? (lastEventTimestamp ?? to2) : to2;
            if (fr >= to2)
            {
                yield break;
            }
            // Despite its name, this holds the single latest program that started before the
            // window, which may still be running at its start.
            var ncProgramsBeforeCount = await dbContext.Session.Query.All<ProcessingProgramRecord>().Where(x => x.DriverIdentifier == driverIdentifier && x.Number == channel).Where(x => x.StartDate < fr).OrderByDescending(x => x.StartDate).Select(x => new
            {
                x.Id,
                x.StartDate,
                x.EndDate,
                x.MainProgram
            }).FirstOrDefaultAsync(cancellationToken);
            if (ncProgramsBeforeCount != null)
            {
                // The end is EndDate capped at to2, or to2 when the program is open. For example,
                // with fr 10:00 and to2 11:00, a program run 09:00–10:20 yields 10:00–10:20, while
                // one that ended at 09:50 is skipped.
                var end = ncProgramsBeforeCount.EndDate != null && ncProgramsBeforeCount.EndDate > to2 ? to2 : ncProgramsBeforeCount.EndDate != null ? ncProgramsBeforeCount.EndDate.Value : to2;
                if (end > fr)
                {
                    yield return new()
                    {
                        Id = ncProgramsBeforeCount.Id,
                        Start = fr,
                        End = end,
                        MainProgram = ncProgramsBeforeCount.MainProgram,
                    };
                }
            }
            // An open earlier program is taken to cover the rest of the window, so later starts
            // are not read.
            if (ncProgramsBeforeCount != null && ncProgramsBeforeCount.EndDate == null)
            {
                yield break;
            }
            // Programs starting in [fr, to2) come in start order. Each end is capped at to2, and
            // open programs end at to2.
            var ncsAsync = dbContext.Session
                .Query.All<ProcessingProgramRecord>()
                .Where(x => x.DriverIdentifier == driverIdentifier)
                .Where(x => x.Number == channel)
                .Where(x => x.StartDate >= fr && x.StartDate < to2)
                .OrderBy(x => x.StartDate)
                .Select(x => new ControlProgramRecordModel()
                {
                    Id = x.Id,
                    Start = x.StartDate,
                    End = x.EndDate == null ? to2 : (x.EndDate > to2 ? to2 : x.EndDate.Value),
                    MainProgram = x.MainProgram,
                })
                .AsAsyncEnumerable();
            await foreach (var nc in ncsAsync.WithCancellation(cancellationToken))
            {
                yield return nc;
            }
        }
    }
}
