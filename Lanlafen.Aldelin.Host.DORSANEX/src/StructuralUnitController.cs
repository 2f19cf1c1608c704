/*
 * Handles schedules of structural units under api/StructuralUnit. The controller has no
 * constructor or fields: each action gets its schedule services injected as parameters. Reads of a
 * schedule, its shifts in a period and the preview of applying a template need only a signed-in
 * user. Saving, applying a template, clearing, attaching or detaching from the parent schedule,
 * and the segment query need ManageSchedule.
 */
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Grid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class StructuralUnitController : Controller
    {
        [HttpGet("{structuralUnitId}/schedule")]
        public ScheduleModel GetSchedule(long structuralUnitId, [FromServices] IScheduleService scheduleService)
        {
            return scheduleService.GetSchedule(structuralUnitId);
        }

        /// <summary>
        /// Uses POST so that the TimePeriod can be sent in the body.
        /// </summary>
        [HttpPost("{structuralUnitId}/schedule/shifts")]
        public ScheduleShiftViewModel[] GetShifts(long structuralUnitId, [FromBody] TimePeriod period, [FromServices] IScheduleService scheduleService)
        {
            return scheduleService.GetShifts(structuralUnitId, period);
        }

        [Demand(DORSANEXPermission.ManageSchedule)]
        [HttpPost("{structuralUnitId}/schedule/applyTemplate")]
        public void ApplyTemplate(long structuralUnitId, [FromBody] ApplyTemplateModel model, [FromServices] IScheduleService scheduleService,
            [FromServices] IScheduleTemplateService scheduleTemplateService)
        {
            // The template service is passed into the schedule service rather than injected into
            // it, so both must come from this action.
            scheduleService.ApplyScheduleTemplate(structuralUnitId, model.ScheduleTemplateId, model.Period, scheduleTemplateService);
        }

        /// <summary>
        /// Takes the same inputs as ApplyTemplate and returns its preview only, which is why it
        /// needs no ManageSchedule.
        /// </summary>
        [HttpPost("{structuralUnitId}/schedule/getApplyTemplateResult")]
        public ApplyScheduleTemplatePreview GetApplyTemplateResult(long structuralUnitId, [FromBody] ApplyTemplateModel model, [FromServices] IScheduleService scheduleService,
            [FromServices] IScheduleTemplateService scheduleTemplateService)
        {
            return scheduleService.GetApplyTemplateResult(structuralUnitId, model.ScheduleTemplateId, model.Period, scheduleTemplateService);
        }

        [Demand(DORSANEXPermission.ManageSchedule)]
        [HttpPost("{structuralUnitId}/schedule/save")]
        public void SaveSchedule(long structuralUnitId, [FromBody] UpdateScheduleModel model, [FromServices] IScheduleService scheduleService)
        {
            scheduleService.UpdateSchedule(structuralUnitId, model.Period, model.Shifts);
        }

        /// <summary>
        /// Attach and detach take only the unit id, so the schedule service itself must find the
        /// parent.
        /// </summary>
        [Demand(DORSANEXPermission.ManageSchedule)]
        [HttpPost("{structuralUnitId}/schedule/attachToParent")]
        public void AttachScheduleToParent(long structuralUnitId, [FromServices] IScheduleService scheduleService)
        {
            scheduleService.AttachScheduleToParent(structuralUnitId);
        }

        [Demand(DORSANEXPermission.ManageSchedule)]
        [HttpPost("{structuralUnitId}/schedule/detachFromParent")]
        public void DetachScheduleFromParent(long structuralUnitId, [FromServices] IScheduleService scheduleService)
        {
            scheduleService.DetachScheduleFromParent(structuralUnitId);
        }

        [Demand(DORSANEXPermission.ManageSchedule)]
        [HttpPost("{structuralUnitId}/schedule/clear")]
        public void ClearSchedule(long structuralUnitId, [FromBody] TimePeriod period, [FromServices] IScheduleService scheduleService)
        {
            // Only the given period is cleared.
            scheduleService.ClearSchedule(structuralUnitId, period);
        }

        /// <summary>
        /// Although it only reads, this endpoint requires ManageSchedule, unlike the other reads.
        /// </summary>
        [Demand(DORSANEXPermission.ManageSchedule)]
        [HttpPost("schedule/segments")]
        public IReadOnlyList<GetScheduleSegmentsResponse> GetScheduleSegments([FromBody] GetScheduleSegmentsRequest request, [FromServices] IScheduleAnalyticService scheduleAnalyticService)
        {
            // The filter is built first from the time window and the shifts, and then applied to
            // the segments of the requested work centers.
            var filter = scheduleAnalyticService.CreateScheduleFilter(request.Start, request.End, request.Shifts);
            // Rows are grouped by schedule, so work centers that share a schedule come back as one
            // response. Periods are copied from the first row of each group only. For example,
            // centers 1 and 2 on schedule 10 and center 3 on schedule 11 give two responses, [1,2]
            // and [3], in order of first appearance.
            return scheduleAnalyticService.GetScheduleSegments(request.WorkCenterIds, filter)
                .GroupBy(x => x.ScheduleId)
                .Select(x => new GetScheduleSegmentsResponse
                {
                    WorkCenterIds = x.Select(a => a.WorkCenterId).ToArray(),
                    Periods = x.First().ScheduleSegments.Select(b => new TimePeriod(b.Start, b.End)).ToArray()
                }).ToArray();
        }
    }
}
