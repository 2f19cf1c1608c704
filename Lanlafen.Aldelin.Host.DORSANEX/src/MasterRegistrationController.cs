/*
 * Lists, opens and closes master registrations on work centers through MasterRegistrationService,
 * which is injected per action. The write actions take the caller's SID from ICurrentUserProvider
 * and the time from IDateTimeOffsetProvider. The service is therefore handed both who acts and
 * when, instead of reading them itself.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using DORSANEX.Core.Security;
using DORSANEX.Core.Services;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class MasterRegistrationController : Controller
    {

        [HttpGet("getCurrentMaster/{equipmentId}")]
        public PersonnelWithPositionInfoDto GetCurrentMaster(long equipmentId,
            [FromServices] MasterRegistrationService masterRegistrationService)
        {
            return masterRegistrationService.GetCurrentMaster(equipmentId);
        }

        /// <summary>
        /// Without [FromBody], workCenterIds binds from the query string, for example
        /// ?workCenterIds=3&amp;workCenterIds=7. The service call receives only these ids, not the
        /// caller's SID.
        /// </summary>
        [HttpGet("open")]
        public MasterRegistrationDto[] GetOpenRegistrations(long[] workCenterIds,
            [FromServices] MasterRegistrationService masterRegistrationService,
            [FromServices] ICurrentUserProvider currentUserProvider)
        {
            var userSid = currentUserProvider.GetCurrentUserSid();
            return masterRegistrationService.GetOpenRegistrations(workCenterIds).ToArray();
        }

        /// <summary>
        /// Calls the SID overload of GetOpenRegistrations, so only the caller's own open
        /// registrations come back.
        /// </summary>
        [HttpGet("my/open")]
        public MasterRegistrationDto[] GetMyOpenRegistrations(
            [FromServices] MasterRegistrationService masterRegistrationService,
            [FromServices] ICurrentUserProvider currentUserProvider)
        {
            var userSid = currentUserProvider.GetCurrentUserSid();
            return masterRegistrationService.GetOpenRegistrations(userSid).ToArray();
        }

        [HttpGet("my/open/workCenters")]
        public IdNameModel[] GetMyOpenRegistrationsWorkCenters(
            [FromServices] MasterRegistrationService masterRegistrationService,
            [FromServices] ICurrentUserProvider currentUserProvider)
        {
            var userSid = currentUserProvider.GetCurrentUserSid();
            return masterRegistrationService.GetOpenRegistrationsWorkCenters(userSid).ToArray();
        }

        /// <summary>
        /// Shares the open path with the GET action, and the HTTP verb selects which one runs.
        /// CloseExisting is passed through untouched, so how existing registrations are treated is
        /// decided by the service.
        /// </summary>
        [HttpPost("open")]
        public void Open(
            [FromBody] OpenMasterRegistrationsDto request,
            [FromServices] MasterRegistrationService masterRegistrationService,
            [FromServices] IDateTimeOffsetProvider clock,
            [FromServices] ICurrentUserProvider currentUserProvider)
        {
            var userSid = currentUserProvider.GetCurrentUserSid();
            var now = clock.Now;
            masterRegistrationService.OpenRegistrations(userSid, request.WorkCenterIds, now, request.CloseExisting);
        }

        /// <summary>
        /// Returns nothing, so ASP.NET Core answers with an empty 200 response, and any failure
        /// inside the service surfaces as an exception.
        /// </summary>
        [HttpPost("close")]
        public void Close(
            [FromBody] long[] masterRegistrationIds,
            [FromServices] MasterRegistrationService masterRegistrationService,
            [FromServices] IDateTimeOffsetProvider clock,
            [FromServices] ICurrentUserProvider currentUserProvider)
        {
            var userSid = currentUserProvider.GetCurrentUserSid();
            var now = clock.Now;
            masterRegistrationService.CloseRegistrations(userSid, masterRegistrationIds, now);
        }
    }
}
