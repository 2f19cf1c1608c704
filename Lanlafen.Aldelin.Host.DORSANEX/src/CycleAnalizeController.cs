/*
 * Exposes cycle-analysis queries as authorized HTTP POST endpoints under api/CycleAnalize. Each
 * action receives an EventLogBaseFilter in the body and first calls ConvertSelf on it with the
 * injected IScheduleAnalyticService. It then passes the filter's item ids, shifts, period type and
 * from/until offsets to the matching method on CycleAnalizeDataService, and returns that result
 * unchanged. Some routes add extra URL segments that are forwarded after the filter values.
 */
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DO;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Applies to every action, so unauthenticated callers never reach ConvertSelf or the data
	/// service.
	/// </summary>
	[Authorize]
	[Route("api/[controller]")]
	public class CycleAnalizeController : Controller
	{
		private CycleAnalizeDataService cycleAnalizeDataService;
		private IScheduleAnalyticService scheduleAnalyticService;

		public CycleAnalizeController(CycleAnalizeDataService cycleAnalizeDataService, IScheduleAnalyticService scheduleAnalyticService)
		{
			this.cycleAnalizeDataService = cycleAnalizeDataService;
			this.scheduleAnalyticService = scheduleAnalyticService;
		}

		[HttpPost("getCycleAnalizeEquipmentStatesDuration")]
		public StateDurationModel[] GetWorkCenterStatesData([FromBody] EventLogBaseFilter filter)
		{
			// ConvertSelf has to run before the filter's properties are read below, so that
			// whatever it sets on the filter is what gets forwarded.
			filter.ConvertSelf(scheduleAnalyticService);

			// ItemIds is copied into an array here, so the service gets a snapshot of the ids and
			// not the filter's own collection.
			return cycleAnalizeDataService.GetWorkCenterStatesData(
				filter.ItemIds.ToArray(),
				filter.Shifts,
				filter.PeriodType,
				filter.DateTimeOffsetFrom,
				filter.DateTimeOffsetUntil);
		}

		[HttpPost("getCycleAnalizeEquipmentsCyclesData")]
		public CycleDataItemsModel GetWorkCenterCyclesData([FromBody] EventLogBaseFilter filter)
		{
			filter.ConvertSelf(scheduleAnalyticService);

			return cycleAnalizeDataService.GetWorkCenterCyclesData(
				filter.ItemIds.ToArray(),
				filter.Shifts,
				filter.PeriodType,
				filter.DateTimeOffsetFrom,
				filter.DateTimeOffsetUntil);
		}

		[HttpPost("getCycleAnalizeEquipmentsDowntimeReasonsData")]
		public DowntimeDurationModel[] GetWorkCenterDowntimeReasonsData([FromBody] EventLogBaseFilter filter)
		{
			filter.ConvertSelf(scheduleAnalyticService);

			// Unlike the other calls, this one passes an extra trailing argument, fixed to null.
			return cycleAnalizeDataService.GetWorkCenterDowntimeReasonsData(
				filter.ItemIds.ToArray(),
				filter.Shifts,
				filter.PeriodType,
				filter.DateTimeOffsetFrom,
				filter.DateTimeOffsetUntil,
				null);
		}

		/// <summary>
		/// The three flags come from the URL path and bind to bool. For example,
		/// .../true/false/true sets groupByProgramType and groupByMode.
		/// </summary>
		[HttpPost("getCycleAnalizeEquipmentsWorkTypes/{groupByProgramType}/{groupByWorkLoad}/{groupByMode}")]
		public CycleWorkTypesModel[] GetWorkCenterWorkTypes([FromBody] EventLogBaseFilter filter,
															bool groupByProgramType,
															bool groupByWorkLoad,
															bool groupByMode)
		{
			filter.ConvertSelf(scheduleAnalyticService);

			return cycleAnalizeDataService.GetWorkCenterWorkTypes(
				filter.ItemIds.ToArray(),
				filter.Shifts,
				filter.PeriodType,
				filter.DateTimeOffsetFrom,
				filter.DateTimeOffsetUntil,
				groupByProgramType,
				groupByWorkLoad,
				groupByMode);
		}

		/// <summary>
		/// The periodType in the path is a separate value from filter.PeriodType, and both are
		/// forwarded. Enum segments bind from either the member name or its numeric value.
		/// </summary>
		[HttpPost("getCycleAnalizeEquipmentsStateDataByTimes/{periodType}/{periodNumber}/{detailPeriod}/{buildPrevPeriodData}")]
		public IReadOnlyCollection<StatePeriodDurationModel> GetWorkCenterStatesDataByTimes(
			[FromBody] EventLogBaseFilter filter,
			FilterPeriodType periodType,
			int periodNumber,
			CycleAnalizeTimePeriod detailPeriod,
			bool buildPrevPeriodData)
		{
			filter.ConvertSelf(scheduleAnalyticService);

			return cycleAnalizeDataService.GetWorkCenterStatesDataByTimes(
				filter.ItemIds.ToArray(),
				filter.Shifts,
				filter.PeriodType,
				filter.DateTimeOffsetFrom,
				filter.DateTimeOffsetUntil,
				periodType,
				periodNumber,
				detailPeriod,
				buildPrevPeriodData);
		}
	}
}
