using DORSANEX.Core.DO;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Контроллер состояний станков с причинами простоев
	/// </summary>
	[Authorize]
	[Route("api/[controller]")]
	public class MachineStatesWithDowntimeReasonsController : Controller
	{

		/// <summary>
		/// Данные для графика состояний станков с данными по причинам простоев
		/// </summary>
		/// <param name="filter">Параметры фильтрации</param>
		[HttpPost("getExtendedStateBarChartData")]
		public ExtendedStateBarChartData GetExtendedStateBarChartData(
			[FromBody] DepartmentEventFilter filter,
			[FromServices] EventLogDiagramManager eventLogDiagramManager,
			[FromServices] IScheduleAnalyticService scheduleAnalyticService)
		{
			// The filter is normalized through the schedule service before the diagram manager
			// reads it. The manager and the service are injected per action rather than through
			// the constructor.
			filter.ConvertSelf(scheduleAnalyticService);

			return eventLogDiagramManager.GetExtendedStateBarChartData(filter);
		}		
	}
}
