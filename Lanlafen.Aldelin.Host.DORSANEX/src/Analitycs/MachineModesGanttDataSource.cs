/*
 * Builds the ordered machine-mode segments for one driver channel over a requested time window,
 * for a Gantt chart. The window end is clamped to the clock's current time and then to the
 * channel's last "Machine mode" event, and an empty window yields nothing. The segment already
 * running at the window start comes first, followed by segments starting inside the window in
 * start order. Records with no end date are given the last event timestamp as their end, or null
 * if there is none.
 */
using System.Runtime.CompilerServices;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
	public class MachineModesGanttDataSource
	{
		#region Fields
		private readonly IDatabaseContext dbContext;
		private readonly IDateTimeOffsetProvider clock;
		private readonly ILastEventTimestampService lastEventTimestampService;
		#endregion

		#region Private methods

		private async IAsyncEnumerable<MachineModeGanttSegment> GetMachineModesInternalAsync(
			Guid driverIdentifier,
			int channel,
			DateTimeOffset from,
			DateTimeOffset to,
			[EnumeratorCancellation] CancellationToken cancellationToken)
		{
			// Both clamps run before their empty-window checks, so a window wholly in the future,
			// e.g. 10:00 to 12:00 with now at 9:00, yields nothing.
			to = to > clock.Now
				? clock.Now
				: to;

			if (from >= to) yield break;

			DateTimeOffset? lastEventTimestamp = await lastEventTimestampService.GetLastEventTimestampOrDefaultAsync(
				driverIdentifier,
				"Machine mode",
				channel,
				cancellationToken);
			// With no events the window is unchanged; e.g. to 11:00 and last event 10:30 shrinks
			// the window to end at 10:30.
			to = lastEventTimestamp is not null && lastEventTimestamp.Value < to
				? lastEventTimestamp.Value
				: to;

			if (from >= to) yield break;

			var previousMode = await dbContext.Session.Query.All<MachineModeRecord>()
				.Where(x => x.DriverIdentifier == driverIdentifier && x.Number == channel && x.StartDate < from)
				.OrderByDescending(x => x.StartDate)
				.Select(x => new MachineModeGanttSegment
				                 {
				                 	Id = x.Id,
				                 	Start = x.StartDate,
				                 	End = x.EndDate == null
				                 		      ? lastEventTimestamp
				                 		      : x.EndDate,
				                 	Mode = x.Mode
				                 })
				.FirstOrDefaultAsync(cancellationToken);

			// The latest record starting before from is kept only if it overlaps the window, being
			// open or ending after from.
			if (previousMode != null
			    && (previousMode.End is null || previousMode.End.Value > from)) yield return previousMode;

			// StartDate's upper bound is exclusive, so a record starting exactly at to is left
			// out.
			await foreach (var item in dbContext.Session.Query.All<MachineModeRecord>()
				               .Where(x => x.DriverIdentifier == driverIdentifier && x.Number == channel &&
				                           x.StartDate >= from && x.StartDate < to)
				               .OrderBy(x => x.StartDate)
				               .Select(x => new MachineModeGanttSegment
				                                {
				                                	Id = x.Id,
				                                	Start = x.StartDate,
				                                	End = x.EndDate == null
				                                		      ? lastEventTimestamp
				                                		      : x.EndDate,
				                                	Mode = x.Mode
				                                })
				               .AsAsyncEnumerable()
				               .WithCancellation(cancellationToken)) yield return item;
		}

		#endregion

		/// <summary>
		/// Collects the streamed segments into a list in the order they are yielded.
		/// </summary>
		public async Task<List<MachineModeGanttSegment>> GetMachineModesAsync(
			Guid driverIdentifier,
			int channel,
			DateTimeOffset from,
			DateTimeOffset to,
			CancellationToken cancellationToken)
		{
			var result = new List<MachineModeGanttSegment>();
			await foreach (var item in GetMachineModesInternalAsync(driverIdentifier, channel, from, to, cancellationToken))
				result.Add(item);
			return result;
		}

		public MachineModesGanttDataSource(
			IDatabaseContext dbContext,
			ILastEventTimestampService lastEventTimestampService,
			IDateTimeOffsetProvider clock)
		{
			this.dbContext = dbContext;
			this.clock = clock;
			this.lastEventTimestampService = lastEventTimestampService;
		}
	}
}
