/*
 * Builds Gantt segments of machine states for one driver channel over a time window. The window
 * end is capped first at the current time and then at the channel's last "Machine state" event
 * timestamp. After that, the stream yields the state that began before the window if it still
 * overlaps it, followed by the states that start inside the window in start order. Records with no
 * end date get the last event timestamp as their end. The public method collects the stream into a
 * list.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using System.Runtime.CompilerServices;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
    public class ChannelStatesGanttDataSource
    {
        private readonly IDatabaseContext dbContext;
        /// <summary>
        /// Source of the current time, used to cap the requested end of the window.
        /// </summary>
        private readonly IDateTimeOffsetProvider clock;
        private readonly ILastEventTimestampService lastEventTimestampService;

        private async IAsyncEnumerable<ChannelStateGanttSegment> GetChannelStatesInternalAsync(
            Guid driverIdentifier, 
            int channel, 
            DateTimeOffset from, 
            DateTimeOffset to, 
            [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            // Capping at now keeps future time out of the query, and an empty or inverted window
            // yields nothing.
            to = to > clock.Now ? clock.Now : to;
            if (from >= to)
                yield break;

            // This timestamp may be null when no event is recorded; then the window end stays as
            // capped and open records keep a null end.
            var lastEventTimestamp = await lastEventTimestampService.GetLastEventTimestampOrDefaultAsync(driverIdentifier, "Machine state", channel, cancellationToken);
            to = lastEventTimestamp.HasValue && lastEventTimestamp.Value < to ? lastEventTimestamp.Value : to; //if the last event is before <to> then read till last event
            if (from >= to)
                yield break;

            // Takes the latest state that started before the window, since it may still be running
            // when the window opens.
            var left = await dbContext.Session.Query.All<MachineStateRecord>()
                .Where(x => x.DriverIdentifier == driverIdentifier && x.Number == channel && x.StartDate < from)
                .OrderByDescending(x=>x.StartDate)
                .Select(x => new ChannelStateGanttSegment
                {
                    Id = x.Id,
                    Start = x.StartDate,
                    End = x.EndDate == null ? lastEventTimestamp : x.EndDate,
                    MachineStateType = x.Type
                })
                .FirstOrDefaultAsync(cancellationToken);

            // Example: with from at 10:00, a state from 9:00 ending at 9:50 is dropped, while one
            // ending at 10:20 or having no end is yielded with its original 9:00 start.
            if (left != null && (!left.End.HasValue || left.End.Value > from))
            {
                yield return left;
            }

            // A state starting exactly at from belongs here, because the previous query uses a
            // strict less-than, so no record is yielded twice.
            var segments = dbContext.Session.Query.All<MachineStateRecord>()
                .Where(x => x.DriverIdentifier == driverIdentifier && x.Number == channel && x.StartDate >= from && x.StartDate < to)
                .OrderBy(x => x.StartDate)
                .Select(x => new ChannelStateGanttSegment
                {
                    Id = x.Id,
                    Start = x.StartDate,
                    End = x.EndDate == null ? lastEventTimestamp : x.EndDate,
                    MachineStateType = x.Type
                })
                .AsAsyncEnumerable()
                .WithCancellation(cancellationToken);

            await foreach(var item in segments)
            {
                yield return item;
            }
        }

        /// <summary>
        /// The list keeps yield order: the overlapping earlier state first, then the in-window
        /// states by start.
        /// </summary>
        public async Task<List<ChannelStateGanttSegment>> GetChannelStatesAsync(Guid driverIdentifier, int channel, DateTimeOffset from, DateTimeOffset to, CancellationToken cancellationToken = default)
        {
            var result = new List<ChannelStateGanttSegment>();
            await foreach (var item in GetChannelStatesInternalAsync(driverIdentifier, channel, from, to, cancellationToken))
            {
                result.Add(item);
            }

            return result;
        }

        public ChannelStatesGanttDataSource(IDatabaseContext dbContext, ILastEventTimestampService lastEventTimestampService, IDateTimeOffsetProvider clock)
        {
            this.dbContext = dbContext;
            this.clock = clock;
            this.lastEventTimestampService = lastEventTimestampService;
        }
    }
}
