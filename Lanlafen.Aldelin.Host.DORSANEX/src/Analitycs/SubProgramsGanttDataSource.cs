/*
 * Builds the segments of a Gantt chart of NC sub program runs for one driver and channel within a
 * time window. The window's end is cut to the current time and then to the last recorded sub
 * program event. A record that started before the window is included when it still overlaps the
 * window's start. It is followed by the records that start inside the window, in start order.
 * GetSubprogramsAsync collects them all into a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Host;
using Lanlafen.Orm;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{ 
    public class SubProgramsGanttDataSource
    {
        readonly IDatabaseContext dbContext;
        readonly IDateTimeOffsetProvider clock;
        readonly ILastEventTimestampService lastEventTimestampService;

        /// <summary>
        /// Returns nothing when the clamped window is empty. Otherwise it yields at most one
        /// segment that started before the window, then every segment starting in [from, to).
        /// </summary>
        async IAsyncEnumerable<SubprogramGanttSegment> GetSubprogramsInternalAsync(Guid driverIdentifier, int channel, DateTimeOffset from, 
            DateTimeOffset to, [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            to = to > clock.Now ? clock.Now : to;
            if (from >= to)
                yield break;

            SubprogramGanttSegment latest = null;

            var lastEventTimestamp = await lastEventTimestampService
                .GetLastEventTimestampOrDefaultAsync(driverIdentifier, "NC sub program", channel, cancellationToken);
            // A null timestamp compares as false here, so to stays unchanged. Example: with to
            // clamped to 11:00 and a last event at 10:30, to becomes 10:30.
            to = lastEventTimestamp < to ? lastEventTimestamp.Value : to;

            if (from >= to)
                yield break;

            // A record with no end date is given the last event time as its end, so a run that is
            // still open ends where the data ends.
            var latestQuery = dbContext.Session.Query.All<SubProgramRecord>()
                .Where(x => x.DriverIdentifier == driverIdentifier)
                .Where(x => x.Number == channel)
                .Where(x => x.StartDate < from)
                .OrderByDescending(x => x.StartDate)
                .Select(x => new SubprogramGanttSegment { Id = x.Id, Start = x.StartDate, End = x.EndDate == null ? lastEventTimestamp : x.EndDate, Name = x.SubProgram });
            latest = await latestQuery.FirstOrDefaultAsync(cancellationToken);
            // End is null only when both the end date and the last event timestamp are missing.
            // Such a segment is treated as still running.
            if (latest != null && (latest.End == null || latest.End.Value > from))
            {
                yield return latest;
            }

            // Start times in this range never fall before from, so no segment repeats the one
            // yielded above.
            var query = dbContext.Session.Query.All<SubProgramRecord>()
                .Where(x => x.DriverIdentifier == driverIdentifier)
                .Where(x => x.Number == channel)
                .Where(x => x.StartDate >= from && x.StartDate < to)
                .OrderBy(x => x.StartDate)
                .Select(x => new SubprogramGanttSegment { Id = x.Id,  Start = x.StartDate, End = x.EndDate == null ? lastEventTimestamp : x.EndDate, Name = x.SubProgram })
                .AsAsyncEnumerable();

            await foreach (var subprogram in query.WithCancellation(cancellationToken))
            {
                yield return subprogram;
            }            
        }

        /// <summary>
        /// Reads the whole sequence before returning. Cancellation stops the read and surfaces as
        /// an exception instead of a partial list.
        /// </summary>
        public async Task<List<SubprogramGanttSegment>> GetSubprogramsAsync(Guid driverIdentifier, int channel, DateTimeOffset from, 
            DateTimeOffset to, CancellationToken cancellationToken)
        {
            var result = new  List<SubprogramGanttSegment>();
            await foreach(var s in GetSubprogramsInternalAsync(driverIdentifier, channel, from, to, cancellationToken))
                result.Add(s);
            return result;
        }

        public SubProgramsGanttDataSource(IDatabaseContext dbContext, ILastEventTimestampService lastEventTimestampService, IDateTimeOffsetProvider clock)
        {
            this.dbContext = dbContext;
            this.clock = clock;
            this.lastEventTimestampService = lastEventTimestampService;
        }
    }
}
