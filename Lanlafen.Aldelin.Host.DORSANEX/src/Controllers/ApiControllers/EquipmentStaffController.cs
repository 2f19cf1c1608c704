/*
 * Serves equipment-staff assignments to signed-in callers by handing each request to the injected
 * staff service. GetUsers first collects the ids of equipment that the data service reports as
 * available, then asks the staff service for the users holding the requested role within those
 * ids.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX.Controllers.ApiControllers
{
    [Authorize]
    [Route("api/[controller]")]
    public class EquipmentStaffController : Controller
    {
        private readonly IEquipmentStaffService equipmentStaffService;

        public EquipmentStaffController(IEquipmentStaffService equipmentStaffService) =>
            this.equipmentStaffService = equipmentStaffService;

        /// <summary>
        /// The three filters come from the query string and go to the service unchanged; the result
        /// is copied into an array before it is returned.
        /// </summary>
        [HttpGet]
        public EquipmentStaffDto[] Get(EquipmentStaffRole? staffRole, long? equipmentId, long? staffId) => equipmentStaffService.Get(staffRole, equipmentId, staffId).ToArray();

        [HttpGet("{key}")]
        public EquipmentStaffDto Get(long key) => equipmentStaffService.Get(key);

        [HttpGet("{role}/users")]
        public StaffDto[] GetUsers(EquipmentStaffRole role, [FromServices] IEquipmentDataService equipmentDataService)
        {
            // The data service is injected for this action only. If no equipment is available, an
            // empty id array is passed on.
            var equipments = equipmentDataService.GetAvailableEquipments<EquipmentThinModel>().Select(x => x.Id).ToArray();

            return equipmentStaffService.GetUsers(role, equipments);
        }
    }
}
