/*
 * Sums, per work center and state type, how long equipment state records overlap given time
 * windows, and does the same for downtime reasons, keyed also by reason id. Both methods turn the
 * input windows into a collection the query can join against and join it to the records on
 * equipment id. They keep only rows that overlap their window, clip each interval to that window
 * and sum the clipped lengths in milliseconds inside the query, then convert the sums to TimeSpan.
 * The two methods share the injected context and clock, and each reads now once per call.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Context;
using Lanlafen.DORSANEX.Contracts;
using DORSANEX.Core.Services;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentStateHelper
{
	private readonly IDatabaseContext dbContext;
	private readonly IDateTimeOffsetProvider timeProvider;

	public IDictionary<(long workCenterId, MachineStateType type), TimeSpan>
		GetGroupedStates2(IEnumerable<(long, DateTimeSegment)> segments)
	{
		// Open-ended records are treated as ending now, both when testing overlap and when clipped,
		// so a segment extending past now counts only up to now.
		var now = this.timeProvider.Now;
		// The windows are copied to an array first, so the input sequence is enumerated only once.
		var states = this.dbContext.Session.Query.Store(segments
			.Select(x => new { WorkCenterId = x.Item1, x.Item2.StartDate, x.Item2.EndDate })
			.ToArray());
		// Example: record 10:00–open with now 11:00 and window 09:30–10:30 gives StartTime 10:00
		// and EndTime 10:30, so it adds 30 minutes. The overlap test uses strict comparisons, so a
		// record that only touches a window edge is dropped. A span lying in two windows of the
		// same work center is counted once per window.
		var query = this.dbContext.Session.Query.All<EquipmentStateRecord>()
			.Join(states, record => record.Equipment.Id, segment => segment.WorkCenterId, (record, segment) => new
			{
				WorkCenterId = record.Equipment.Id,
				Type = record.Type,
				StateStartDate = record.StartDate,
				StateEndDate = record.EndDate ?? now,
				SegmentStartDate = segment.StartDate,
				SegmentEndDate = segment.EndDate,
				StartTime = record.StartDate < segment.StartDate ? segment.StartDate : record.StartDate,
				EndTime = (record.EndDate ?? now) > segment.EndDate ? segment.EndDate : record.EndDate ?? now,
			})
			.Where(x => x.StateStartDate < x.SegmentEndDate && x.StateEndDate > x.SegmentStartDate)
			.GroupBy(x => new { x.WorkCenterId, x.Type })
			.Select(x => new { x.Key, Duration = x.Sum(y => (y.EndTime - y.StartTime).TotalMilliseconds) });

		// The sums are copied into a dictionary in memory. Work centers with no overlapping record
		// get no entry, not a zero.
		var result = query.AsEnumerable().ToDictionary(x => (x.Key.WorkCenterId, x.Key.Type), x => TimeSpan.FromMilliseconds(x.Duration));
		return result;
	}

	public IDictionary<(long workCenterId, MachineStateType type, long), TimeSpan>
		GetGroupedReasons(IEnumerable<(long, DateTimeSegment)> segments, MachineStateType[] considerTypes)
	{
		var now = this.timeProvider.Now;
		var stateSegments = this.dbContext.Session.Query.Store(segments
			.Select(x => new { WorkCenterId = x.Item1, x.Item2.StartDate, x.Item2.EndDate })
			.ToArray());
		// Clipping uses the reason's own dates, not the state record's. Reasons whose record type
		// is not in considerTypes are filtered out before the join, so an empty array yields an
		// empty result.
		var query = this.dbContext.Session.Query.All<DowntimeReason>()
			.Select(c => new { reason = c, record = c.DowntimeInfo.Record }).Where(c => considerTypes.Contains(c.record.Type))
			.Join(stateSegments, data => data.record.Equipment.Id, segment => segment.WorkCenterId, (data, segment) => new
			{
				WorkCenterId = data.record.Equipment.Id,
				Type = data.record.Type,
				ReasonId = data.reason.Reason.Id,
				reasonName = data.reason.Reason.Name,
				ReasonStartDate = data.reason.StartDate,
				ReasonEndDate = data.reason.EndDate ?? now,
				SegmentStartDate = segment.StartDate,
				SegmentEndDate = segment.EndDate,
				StartTime = data.reason.StartDate < segment.StartDate ? segment.StartDate : data.reason.StartDate,
				EndTime = (data.reason.EndDate ?? now) > segment.EndDate ? segment.EndDate : data.reason.EndDate ?? now,
			})
			.Where(x => x.ReasonStartDate < x.SegmentEndDate && x.ReasonEndDate > x.SegmentStartDate)
			.GroupBy(x => new { x.WorkCenterId, x.Type, x.ReasonId })
			.Select(x => new { x.Key, Duration = x.Sum(y => (y.EndTime - y.StartTime).TotalMilliseconds) });

		var result = query.AsEnumerable()
			.ToDictionary(x => (x.Key.WorkCenterId, x.Key.Type, x.Key.ReasonId), x => TimeSpan.FromMilliseconds(x.Duration));
		return result;
	}

	public EquipmentStateHelper(IDatabaseContext dbContext, IDateTimeOffsetProvider timeProvider)
	{
		this.dbContext = dbContext;
		this.timeProvider = timeProvider;
	}
}
