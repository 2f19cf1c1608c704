using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>API контроллер для работы с расписанием</summary>
    [Authorize]
    [Route("api/[controller]")]
    public class ScheduleController : Controller
    {
        private readonly IScheduleAnalyticService scheduleAnalyticService;

        public ScheduleController(IScheduleAnalyticService scheduleAnalyticService)
        {
            this.scheduleAnalyticService = scheduleAnalyticService;
        }

        /// <summary>Определяет наличие общего расписания в списке рабочих центров</summary>
        /// <param name="workCenterIds">Рабочие центры</param>
        /// <returns>Признак наличия общего расписания в определённой совокупности рабочих центров</returns>
        [HttpPost("hasCommonSchedule")]
        public bool HasCommonSchedule([FromBody] long[] workCenterIds) =>
            scheduleAnalyticService.TryGetCommonScheduleId(workCenterIds, out var _);

        /// <summary>Возвращает идентификатор общего расписания для всего списка владельцев</summary>
        [HttpPost("commonScheduleId")]
        public long? GetCommonScheduleId([FromBody] long[] scheduleOwners)
            => scheduleAnalyticService.TryGetCommonScheduleId(scheduleOwners, out var commonSchedId) ? commonSchedId : null;
    }
}
