/*
 * Answers two operator queries scoped to the signed-in user. The controller holds no fields, so
 * its services arrive per action through FromServices. Each action resolves the caller's SID and
 * reads the injected clock's current time before delegating to OperatorDataProvider.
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
    public class OperatorController : Controller
    {

        [HttpGet("workCenters/availableForShift")]
        public IdNameModel[] GetWorkCentersAvailableForShift([FromServices] OperatorDataProvider operatorDataProvider, [FromServices] IDateTimeOffsetProvider clock, [FromServices] ICurrentUserProvider currentUserProvider)
        {
            var sid = currentUserProvider.GetCurrentUserSid();
            // Passing clock.Now evaluates availability at the moment of the request.
            return operatorDataProvider.GetWorkCentersAvailableForShift(sid, clock.Now);
        }

        [HttpGet("personalShifts/open/unclassifiedDowntimes/count")]
        public OpenPersonalShiftUnclassifiedDowntimeCountDto[] GetOpenPersonalShiftsWithUnclassifiedDowntimesCount([FromServices] OperatorDataProvider operatorDataProvider, [FromServices] IDateTimeOffsetProvider clock, [FromServices] ICurrentUserProvider currentUserProvider)
        {
            var sid = currentUserProvider.GetCurrentUserSid();

            return operatorDataProvider.GetOpenPersonalShiftsWithUnclassifiedDowntimesCount(sid, clock.Now);
        }
    }
}
