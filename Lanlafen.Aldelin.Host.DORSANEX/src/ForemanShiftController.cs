/*
 * Exposes HTTP endpoints for foreman shifts. Each action gets ForemanShiftService through
 * [FromServices] for that request and passes its work to it. Read actions take work center ids, or
 * for the "my" routes the caller's SID from ICurrentUserProvider. Write actions pair that SID with
 * the current time from IDateTimeOffsetProvider, so the service learns who acted and when without
 * trusting client clocks. The controller holds no state between requests.
 */
using DORSANEX.Core.DO;
using DORSANEX.Core.Security;
using DORSANEX.Core.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    
    [Authorize]
    [Route("api/[controller]")]
    public class ForemanShiftController : Controller
    {
        [HttpGet("getCurrentForeman/{workCenterId}")]
        public PersonnelWithPositionInfoDto GetCurrentForeman(long workCenterId, [FromServices] ForemanShiftService foremanShiftService)
        {
            return foremanShiftService.GetCurrentForeman(workCenterId);
        }

        /// <summary>
        /// workCenterIds has no [FromBody], so it is bound from request values such as the query
        /// string, for example ?workCenterIds=1&amp;workCenterIds=2.
        /// </summary>
        [HttpGet("open")]
        public ForemanShiftDto[] GetOpenShifts(long[] workCenterIds, [FromServices] ForemanShiftService foremanShiftService)
        {
            return foremanShiftService.GetOpenShifts(workCenterIds);
        }

        /// <summary>
        /// Same service lookup as GetOpenShifts, but it uses the overload keyed by the caller's SID
        /// instead of work center ids.
        /// </summary>
        [HttpGet("my/open")]
        public ForemanShiftDto[] GetMyOpenShifts(
            [FromServices] ForemanShiftService foremanShiftService,
            [FromServices] ICurrentUserProvider currentUserProvider)
        {
            var currentUserSid = currentUserProvider.GetCurrentUserSid();
            return foremanShiftService.GetOpenShifts(currentUserSid);
        }


        [HttpGet("my/open/workCenters")]
        public IdNameModel[] GetMyOpenShiftsWorkCenters(
            [FromServices] ForemanShiftService foremanShiftService,
            [FromServices] ICurrentUserProvider currentUserProvider)
        {
            var currentUserSid = currentUserProvider.GetCurrentUserSid();
            return foremanShiftService.GetOpenShiftWorkCenters(currentUserSid);
        }

        
        /// <summary>
        /// The open time comes from the server clock, not the request body. CloseExisting is passed
        /// through unchanged for the service to act on.
        /// </summary>
        [HttpPost("open")]
        public void Open([FromBody] OpenForemanShiftsDto request,
            [FromServices] ForemanShiftService foremanShiftService,
            [FromServices] IDateTimeOffsetProvider clock,
            [FromServices] ICurrentUserProvider currentUserProvider)
        {
            var currentUserSid = currentUserProvider.GetCurrentUserSid();
            var openTime = clock.Now;

            foremanShiftService.OpenShifts(currentUserSid, request.WorkCenterIds, openTime, request.CloseExisting);
        }

        [HttpPost("close")]
        public void Close(
            [FromBody] long[] foremanShiftIds,
            [FromServices] ForemanShiftService foremanShiftService,
            [FromServices] IDateTimeOffsetProvider clock,
            [FromServices] ICurrentUserProvider currentUserProvider)
        {
            var currentUserSid = currentUserProvider.GetCurrentUserSid();
            // The clock reading stored in openTime is what CloseShifts receives as the moment of
            // closing.
            var openTime = clock.Now;
            
            foremanShiftService.CloseShifts(currentUserSid, foremanShiftIds, openTime);
        }
    }
}
