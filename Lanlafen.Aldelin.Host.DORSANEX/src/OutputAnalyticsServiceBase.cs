/*
 * Shared base for output analytics services. It splits a filter range into detail periods and
 * pairs those periods with work centers. It loads planned production jobs and turns production
 * records and planned jobs into data points tagged with a period id, then sums the points into
 * results per key and per period. GetDetailPeriod chooses the unit and
 * SplitFilterIntervalToSegments gives each period an Id equal to its segment's hash code.
 * GetSegments stores the same hash as ParentSegmentId, callers pass it to the point builders, and
 * ToResults matches points to periods by it. Planned quantities are the job ratios from
 * GetPlannedCountJobsData multiplied by the minutes of overlap.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Extensions;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public abstract class OutputAnalyticsServiceBase
{
	/// <summary>
	/// Assigned once in the constructor and shared with derived services. Here dbContext backs the
	/// planned-job query and periodService backs the period split.
	/// </summary>
	protected readonly IDatabaseContext dbContext;
	protected readonly IScheduleAnalyticService scheduleAnalyticService;
	protected readonly PeriodService periodService;

	public OutputAnalyticsServiceBase(IDatabaseContext dbContext, IScheduleAnalyticService scheduleAnalyticService, PeriodService periodService)
	{
		this.dbContext = dbContext;
		this.scheduleAnalyticService = scheduleAnalyticService;
		this.periodService = periodService;
	}

	/// <summary>
	/// Gets the unit from GetDetailPeriod, has the period service cut the from-until range into
	/// pieces of that unit, and numbers the pieces 0, 1, 2 in the order returned. Each Id is the
	/// piece's hash code, and a point must carry that value as ParentSegmentId to be counted in
	/// that period by ToResults.
	/// </summary>
	protected PeriodDateTimeSegment[] SplitFilterIntervalToSegments(DateTimeOffset from, DateTimeOffset until, FilterPeriodType filterPeriodType)
	{
		AnalyticSubperiodType detailedPeriod = GetDetailPeriod(from, until, filterPeriodType);

		return periodService.SplitPeriod(from, until, detailedPeriod, false)
			.Select((segment, idx) => new PeriodDateTimeSegment(segment.GetHashCode(), segment, idx, detailedPeriod))
			.ToArray();
	}
	/// <summary>
	/// Pairs every work center with every interval, work center outer and interval inner, so 2 work
	/// centers and 3 intervals give 6 segments. ParentSegmentId uses the same GetHashCode call as
	/// the period Ids, which ties each segment back to its period.
	/// </summary>
	protected WorkCenterDateTimeSegment[] GetSegments(long[] workCenterIds, DateTimeSegment[] allocatedIntervals)
	{
		// With no work centers the result is one segment per interval with WorkCenterId 0, not an
		// empty array.
		if (workCenterIds.Length == 0)
		{
			return allocatedIntervals.Select(s => new WorkCenterDateTimeSegment()
			{
				WorkCenterId = 0,
				ParentSegmentId = s.GetHashCode(),
				Segment = s,
				StartDate = s.StartDate,
				EndDate = s.EndDate
			}).ToArray();
		}

		return workCenterIds.Select(wcId =>
			allocatedIntervals.Select(interval => new WorkCenterDateTimeSegment
			{
				WorkCenterId = wcId,
				ParentSegmentId = interval.GetHashCode(),
				Segment = interval,
				StartDate = interval.StartDate,
				EndDate = interval.EndDate
			})).SelectMany(x => x).ToArray();
	}

	/// <summary>
	/// Production jobs of the work centers whose planned span overlaps the filter period, keyed by job id. The planned
	/// count is spread evenly over the planned span: Ratio is the count per planned minute. With operators given, only
	/// the jobs those operators started.
	/// </summary>
	private protected Dictionary<long, OutputAnalyticsPlannedCountByJob> GetPlannedCountJobsData(OutputProductionFilter filter, long[] workCenterIds, long[] operatorIds = null)
	{
		var from = filter.DateTimeFrom;
		var until = filter.DateTimeUntil;
		var productIds = filter.ProductIds;
		// The overlap test is strict, so a job ending exactly at the filter start or starting
		// exactly at its end is left out. The product and operator filters apply only when their
		// arrays are non-null and non-empty. A job with no product version or start operator drops
		// out only when the matching filter applies.
		var query = dbContext.Session.Query.All<ProductionJob>()
			.Where(job => job.PlannedStart != null && job.PlannedEnd != null)
			.Where(job => job.PlannedStart < until && job.PlannedEnd > from)
			.Where(job => job.Equipment != null && workCenterIds.Contains(job.Equipment.Id))
			.WhereOnCondition(productIds != null && productIds.Length != 0,
				job => job.ProductVersion != null && productIds.Contains(job.ProductVersion.Product.Id))
			.WhereOnCondition(operatorIds != null && operatorIds.Length != 0,
				job => job.StartOperator != null && operatorIds.Contains(job.StartOperator.Id));

		// The projection runs in the query, and ToArray materializes it so the ratio is computed
		// in memory.
		return query
			.Select(job => new OutputAnalyticsPlannedDataByJob(
				job.Id,
				job.PlannedStart.Value,
				job.PlannedEnd.Value,
				job.PlannedCount,
				job.Equipment.Id,
				job.ProductVersion != null ? job.ProductVersion.Product.Id : (long?)null,
				job.StartOperator != null ? job.StartOperator.Id : (long?)null))
			.ToArray()
			.ToDictionary(x => x.Id, x =>
			{
				var plannedMinutes = (x.End - x.Start).TotalMinutes;
				var plannedCount = (double)x.PlannedCount;
				// Example: 120 planned over a 60-minute span gives Ratio 2. A span of zero or
				// negative length gives Ratio 0, so that job adds nothing planned.
				return new OutputAnalyticsPlannedCountByJob(x, plannedCount, plannedMinutes > 0 ? plannedCount / plannedMinutes : 0);
			});
	}

	/// <summary>
	/// Keeps records with from &lt;= TimeStamp &lt; until, so a record on a shared boundary falls
	/// into one interval only. With a work center, only records on its main channel count; with
	/// null, every record in range is kept. Each record becomes a Machine point carrying the given
	/// period id and shift id.
	/// </summary>
	internal static OutputAnalyticsDataModel[] GetMachineDataPoints(IEnumerable<OutputProductionDataModel> data,
		EquipmentThinModel workCenter,
		DateTimeOffset from,
		DateTimeOffset until,
		int parentSegmentId = 0,
		long shiftId = 0)
	{
		return data
			.Where(x => x.TimeStamp < until && x.TimeStamp >= from)
			.WhereOnCondition(workCenter != null, x => x.WorkCenterId == workCenter.Id && x.Channel == workCenter.MainChannel)
			.Select(x => new OutputAnalyticsDataModel(x.Id, parentSegmentId, OutputAnalyticsDataType.Machine,
				x.ProductId, x.OperatorId, shiftId, x.JobId, x.MainProgram, x.AcceptedQuantity, x.RejectedQuantity, x.UnknownQuantity))
			.ToArray();
	}

	/// <summary>
	/// Works like GetMachineDataPoints but marks points as Actual. For a work center it takes
	/// records from all its channels, not only the main one.
	/// </summary>
	internal static OutputAnalyticsDataModel[] GetActualDataPoints(IEnumerable<OutputProductionDataModel> data, EquipmentThinModel workCenter,
		DateTimeOffset from, DateTimeOffset until, int parentSegmentId = 0, long shiftId = 0)
	{
		return data
			.Where(x => x.TimeStamp < until && x.TimeStamp >= from)
			.WhereOnCondition(workCenter != null, x => x.WorkCenterId == workCenter.Id)
			.Select(x => new OutputAnalyticsDataModel(x.Id, parentSegmentId, OutputAnalyticsDataType.Actual, x.ProductId,
				x.OperatorId, shiftId, x.JobId, x.MainProgram, x.AcceptedQuantity, x.RejectedQuantity, x.UnknownQuantity))
			.ToArray();
	}
	/// <summary>
	/// Prorates each job's planned count to the part of its planned span inside from-until and sums
	/// the results per key, producing one Planned point per key. Example: a job from 10:00 to 12:00
	/// with Ratio 1 and an interval from 11:00 to 13:00 overlap for 60 minutes, which adds 60.
	/// </summary>
	internal static OutputAnalyticsDataModel[] GetPlannedDataPoints(Dictionary<long, OutputAnalyticsPlannedCountByJob> planJobs,
		EquipmentThinModel workCenter, DateTimeOffset from, DateTimeOffset until, int parentSegmentId = 0,
		long shiftId = 0, bool groupByOperator = false, bool groupByShift = false)
	{
		var intervalSegment = new DateTimeSegment(from, until);
		Dictionary<OutputAnalyticsDataKey, double> plannedTime = new();

		foreach (var jobId in planJobs
			.WhereOnCondition(workCenter != null, item => item.Value.Data.WorkCenterId == workCenter.Id)
			.Select(item => item.Key))
		{
			if (planJobs.TryGetValue(jobId, out var currentPlannedItem))
			{
				var plannedData = currentPlannedItem.Data;
				// Operator joins the key only with groupByOperator. Shift is null when not
				// grouping by shift and shiftId is nonzero; otherwise it is shiftId itself, so 0
				// stays 0. MainProgram is always null, so jobs with the same product and operator
				// merge.
				var key = new OutputAnalyticsDataKey(plannedData.ProductId,
					!groupByOperator ? null : plannedData.OperatorId,
					!groupByShift && shiftId != 0 ? null : shiftId,
					null);
				var segment = new DateTimeSegment(plannedData.Start, plannedData.End);
				var intersection = intervalSegment.Intersect(segment, true);

				// A null intersection means the job lies outside the interval and adds nothing.
				if (intersection != null)
				{
					if (plannedTime.ContainsKey(key))
					{
						plannedTime[key] += intersection.Duration.TotalMinutes * currentPlannedItem.Ratio;
					}
					else
					{
						plannedTime[key] = intersection.Duration.TotalMinutes * currentPlannedItem.Ratio;
					}
				}
			}
		}

		var outputAnalyticsDataModels = new List<OutputAnalyticsDataModel>();

		foreach (var (key, value) in plannedTime)
		{
			// Id is the negated tick count of from, shared by every planned point of one interval.
			// The point takes the shiftId parameter, not key.ShiftId. Quantities are zero, so only
			// PlannedData counts in Sum.
			outputAnalyticsDataModels.Add(new OutputAnalyticsDataModel(-from.Ticks, parentSegmentId,
				OutputAnalyticsDataType.Planned, key.ProductId, key.OperatorId, shiftId, null, null,
				decimal.Zero, decimal.Zero, decimal.Zero) { PlannedData = value });
		}

		return outputAnalyticsDataModels.ToArray();
	}

	/// <summary>
	/// Sums the points of one result row: machine, actual and planned quantities by data type.
	/// </summary>
	private protected static void Sum(IEnumerable<OutputAnalyticsDataModel> points, Action<decimal, decimal, decimal, decimal, decimal, decimal, double> set)
	{
		// Materialized once because it is filtered three times. Empty input gives all zeros, and a
		// planned point with null PlannedData counts as 0.
		var rows = points.ToArray();
		var machine = rows.Where(x => x.DataType == OutputAnalyticsDataType.Machine).ToArray();
		var actual = rows.Where(x => x.DataType == OutputAnalyticsDataType.Actual).ToArray();
		set(machine.Sum(x => x.AcceptedQuantity), machine.Sum(x => x.RejectedQuantity), machine.Sum(x => x.UnknownQuantity),
			actual.Sum(x => x.AcceptedQuantity), actual.Sum(x => x.RejectedQuantity), actual.Sum(x => x.UnknownQuantity),
			rows.Where(x => x.DataType == OutputAnalyticsDataType.Planned).Sum(x => x.PlannedData ?? 0));
	}

	/// <summary>
	/// One result per collected key: the product, the totals, and one item per period (periods: number, range, id
	/// the points carry as ParentSegmentId).
	/// </summary>
	private protected static IEnumerable<OutputAnalyticsDataResult> ToResults(IDictionary<OutputAnalyticsDataKey, OutputAnalyticsDataModel[]> data,
		IReadOnlyDictionary<long, ProductBaseViewModel> products, (int Id, int Number, DateTimeSegment Range)[] periods,
		AnalyticSubperiodType detailedPeriod, Func<long, Lanlafen.DORSANEX.Host.Contracts.IdNameModel> getOperator = null,
		Func<long, Lanlafen.DORSANEX.Host.Contracts.IdNameModel> getShift = null)
	{
		// For each key, a product id missing from products gives a null Product. Operator and
		// shift are filled only when their callback is given, and shift 0 counts as no shift.
		return data.Select(item =>
		{
			var result = new OutputAnalyticsDataResult
			{
				Product = item.Key.ProductId.HasValue ? products.GetValueOrDefault(item.Key.ProductId.Value) : null,
				Operator = item.Key.OperatorId.HasValue && getOperator != null ? getOperator(item.Key.OperatorId.Value) : null,
				Shift = item.Key.ShiftId.HasValue && item.Key.ShiftId != 0 && getShift != null ? getShift(item.Key.ShiftId.Value) : null,
				MainProgram = item.Key.MainProgram,
			};
			// Totals cover all points of the key, whatever their period.
			Sum(item.Value, (ma, mr, mu, aa, ar, au, p) =>
			{
				result.MachineDataAccepted = ma; result.MachineDataRejected = mr; result.MachineDataUndefined = mu;
				result.ActualDataAccepted = aa; result.ActualDataRejected = ar; result.ActualDataUndefined = au; result.PlannedData = p;
			});
			// Every period appears, ordered by Number, even one with no matching points, whose
			// sums are all zero. A point whose ParentSegmentId matches no period Id counts in the
			// totals but in no item.
			result.Items = periods.OrderBy(x => x.Number).Select(period =>
			{
				var row = new OutputAnalyticsData { PeriodNumber = period.Number, Start = period.Range.StartDate, End = period.Range.EndDate, DetailedPeriod = detailedPeriod };
				Sum(item.Value.Where(x => x.ParentSegmentId == period.Id), (ma, mr, mu, aa, ar, au, p) =>
				{
					row.MachineDataAccepted = ma; row.MachineDataRejected = mr; row.MachineDataUndefined = mu;
					row.ActualDataAccepted = aa; row.ActualDataRejected = ar; row.ActualDataUndefined = au; row.PlannedData = p;
				});
				return row;
			}).ToArray();
			return result;
		}).ToArray();
	}

	/// <summary>
	/// The available work centers of the filter (its work centers and departments) and the products of the filter's
	/// products or of all.
	/// </summary>
	private protected static EquipmentThinModel[] GetWorkCenters(IEquipmentDataService equipmentService, OutputProductionFilter filter)
		=> equipmentService.GetAvailableEquipments<EquipmentThinModel>(filter.WorkCenterIds ?? Array.Empty<long>(), filter.DepartmentIds ?? Array.Empty<long>()).ToArray();

	/// <summary>
	/// Gathers distinct product ids across all point arrays, skipping points without one, and loads
	/// only those products keyed by id. ToArray runs the query before the dictionary is built.
	/// </summary>
	private protected static IReadOnlyDictionary<long, ProductBaseViewModel> GetProducts(global::DORSANEX.Core.DO.Repository.IReadRepository<ProductBaseViewModel> productRepository, IEnumerable<OutputAnalyticsDataModel[]> points)
	{
		var ids = points.SelectMany(x => x).Where(x => x.ProductId.HasValue).Select(x => x.ProductId.Value).Distinct().ToArray();
		return productRepository.Get().Where(p => ids.Contains(p.Id)).ToArray().ToDictionary(p => p.Id);
	}

	/// <summary>
	/// For a custom period, the first bound the span fits under picks the unit. For example, 20
	/// minutes gives Minute, 100 gives FiveMinutes and 480 gives Hour. Spans under one minute or
	/// above the last bound throw ThisTimeIntervalNotSupportedException. Each listed named period
	/// maps to a fixed unit, and any other value throws.
	/// </summary>
	protected AnalyticSubperiodType GetDetailPeriod(DateTimeOffset from, DateTimeOffset until, FilterPeriodType filterPeriodType)
	{
		double spanBetweenDatesInMinutes = (until - from).TotalMinutes;

		AnalyticSubperiodType detailedPeriod() => filterPeriodType switch
		{
			FilterPeriodType.CustomPeriod when spanBetweenDatesInMinutes < 1 => throw new ThisTimeIntervalNotSupportedException(),
			FilterPeriodType.CustomPeriod when spanBetweenDatesInMinutes <= 25 => AnalyticSubperiodType.Minute,
			FilterPeriodType.CustomPeriod when spanBetweenDatesInMinutes <= 120 => AnalyticSubperiodType.FiveMinutes,
			FilterPeriodType.CustomPeriod when spanBetweenDatesInMinutes <= 420 => AnalyticSubperiodType.FifteenMinutes,
			FilterPeriodType.CustomPeriod when spanBetweenDatesInMinutes <= 3600 => AnalyticSubperiodType.Hour,
			FilterPeriodType.CustomPeriod when spanBetweenDatesInMinutes <= 108000 => AnalyticSubperiodType.Day,
			FilterPeriodType.CustomPeriod when spanBetweenDatesInMinutes <= 1296000 => AnalyticSubperiodType.Month,
			FilterPeriodType.CustomPeriod when spanBetweenDatesInMinutes > 1296000 => throw new ThisTimeIntervalNotSupportedException(),
			FilterPeriodType.CustomPeriod => throw new ThisTimeIntervalNotSupportedException(),

			FilterPeriodType.Day => AnalyticSubperiodType.Hour,
			FilterPeriodType.WorkWeek => AnalyticSubperiodType.Day,
			FilterPeriodType.Week => AnalyticSubperiodType.Day,
			FilterPeriodType.Month => AnalyticSubperiodType.Day,
			FilterPeriodType.LastNHours => AnalyticSubperiodType.Hour,
			FilterPeriodType.LastNDays => AnalyticSubperiodType.Day,
			FilterPeriodType.LastNMinutes => AnalyticSubperiodType.Minute,
			FilterPeriodType.Today => AnalyticSubperiodType.Hour,
			FilterPeriodType.Yesterday => AnalyticSubperiodType.Hour,
			FilterPeriodType.CurrentShift => AnalyticSubperiodType.Hour,
			FilterPeriodType.PreviousShift => AnalyticSubperiodType.Hour,
			FilterPeriodType.LastSelectedShift => AnalyticSubperiodType.Hour,
			FilterPeriodType.CurrentWeek => AnalyticSubperiodType.Day,
			FilterPeriodType.CurrentMonth => AnalyticSubperiodType.Day,
			FilterPeriodType.MinusNDaysWithTime => AnalyticSubperiodType.Hour,
			_ => throw new ThisTimeIntervalNotSupportedException()
		};

		return detailedPeriod();
	}

	/// <summary>
	/// Grouping key for points. As a record struct it compares by value, so points with equal
	/// product, operator, shift and program share one dictionary entry.
	/// </summary>
	protected readonly record struct OutputAnalyticsDataKey(long? ProductId, long? OperatorId, long? ShiftId, string MainProgram);

	/// <summary>
	/// Id is the segment's hash code and PeriodNumber its position in the split, both set in
	/// SplitFilterIntervalToSegments.
	/// </summary>
	protected readonly record struct PeriodDateTimeSegment(int Id, DateTimeSegment Segment, int PeriodNumber,
		AnalyticSubperiodType DetailedPeriod);

	/// <summary>
	/// StartDate and EndDate copy the bounds of Segment.
	/// </summary>
	protected readonly record struct WorkCenterDateTimeSegment(long WorkCenterId, int ParentSegmentId, DateTimeSegment Segment,
		DateTimeOffset StartDate, DateTimeOffset EndDate);
}
