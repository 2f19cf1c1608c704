/*
 * Opens, closes, moves and lists personal shifts on work centers for authenticated callers,
 * delegating to IPersonalShiftService. Queries about what the caller may see use the user's SID,
 * while the caller's own shifts and every write use the numeric user id. Each write also stamps
 * the current time from IDateTimeOffsetProvider and passes the caller's id as the acting user.
 */
using System.Linq;
using DORSANEX.Core.Security;
using DORSANEX.Core.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class PersonalShiftController : Controller
    {
        private readonly ICurrentUserProvider userProvider;
        private readonly IPersonalShiftService personalShiftService;
        private readonly IDateTimeOffsetProvider dateProvider;

        public PersonalShiftController(ICurrentUserProvider userProvider, IPersonalShiftService personalShiftService, IDateTimeOffsetProvider dateProvider)
        {
            this.userProvider = userProvider;
            this.personalShiftService = personalShiftService;
            this.dateProvider = dateProvider;
        }

        [HttpGet("open")]
        public PersonalShiftDto[] GetOpenShifts(long[] workCenterIds)
        {
            return personalShiftService.GetOpenShifts(workCenterIds);
        }
        

        [HttpGet("getAvailableWorkCenters")]
        public EquipmentWithShift[] GetAvailableWorkCenters()
        {
            var sid = userProvider.GetCurrentUserSid();
            // The list is sorted by name here, after the service returns, so the service's own
            // order does not matter.
            var availableEquipment = personalShiftService.GetAvailableEquipment(sid)
                .OrderBy(workCenterWithStaff => workCenterWithStaff.Name)
                .ToArray();

            return availableEquipment;
        }

        [HttpGet("getCurrentShiftsVisibleToOperator")]
        public PersonalShiftDto[] GetCurrentShiftsVisibleToOperator()
        {
            var sid = userProvider.GetCurrentUserSid();
            return personalShiftService.GetCurrentShiftsVisibleToOperator(sid)
                .OrderBy(personalShift => personalShift.WorkCenter.Name)
                .ToArray();
        }

        [HttpGet("my/open/{workCenterId}")]
        public PersonalShiftDto GetMyOpenShift(long workCenterId)
        {
            var operatorId = userProvider.GetCurrentUserId();
            return personalShiftService.GetOpenUserShift(operatorId, workCenterId);
        }

        [HttpGet("my/open")]
        public PersonalShiftDto[] GetMyOpenShifts()
        {
            var operatorId = userProvider.GetCurrentUserId();
            var shifts = personalShiftService.GetOpenUserShifts(operatorId);
            return shifts;
        }

        [HttpPost("open")]
        public void OpenShifts([FromBody] OpenShiftsDto openShiftsDto)
        {
            var now = dateProvider.Now;
            var currentUserId = userProvider.GetCurrentUserId();

            // The body's OperatorId and the signed-in user's id are passed as separate arguments,
            // and CloseExisting is forwarded unchanged.
            personalShiftService.OpenShifts(openShiftsDto.EquipmentIds, openShiftsDto.OperatorId, currentUserId,
                now, openShiftsDto.CloseExisting);
        }

        [HttpPost("close")]
        public void CloseShifts([FromBody] long[] shiftIds)
        {
            var now = dateProvider.Now;
            var currentUserId = userProvider.GetCurrentUserId();

            personalShiftService.CloseShifts(shiftIds, currentUserId, now);
        }

        [HttpPost("move")]
        public void MoveShift(long shiftId, long moveToWorkCenterId)
        {
            var now = dateProvider.Now;
            var currentUserId = userProvider.GetCurrentUserId();

            personalShiftService.MoveShift(shiftId, moveToWorkCenterId, currentUserId, now);
        }
    }
}
