/*
 * Reports maintenance status for work centers or equipment by asking the injected IJobService,
 * stamping each query with the server's local current time.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [Authorize]
    [Route("api/[controller]")]
    public class MaintenanceController : Controller
    {
        private readonly IJobService operatorEquipmentJobService;

        [HttpPost("getMaintenanceState")]
        public IEnumerable<MaintenanceInfo> GetMaintenanceState([FromBody] long[] workCenterIds)
        {
            // Taken once, so that every id in the batch is checked against the same instant.
            // ToArray below makes all the service calls before the response is written.
            var now = DateTimeOffset.Now;

            return workCenterIds.Select(workCenterId => new MaintenanceInfo
            {
                Id = workCenterId,
                Maintenance = operatorEquipmentJobService.IsMaintenanceInProgress(workCenterId, now)
            }).ToArray();
        }

        /// <summary>
        /// Unlike the per-id projection above, this passes the whole id array to the service in one
        /// call and wraps the result in a 200 OK.
        /// </summary>
        [HttpPost("getMaintenanceInfo")]
        public ActionResult GetMaintenanceInfo([FromBody] long[] equipmentIds)
        {
            var now = DateTimeOffset.Now;

            var maintenanceInfo = operatorEquipmentJobService.GetMaintenanceState(equipmentIds, now);

            return Ok(maintenanceInfo);
        }

        public MaintenanceController(IJobService operatorEquipmentJobService)
        {
            this.operatorEquipmentJobService = operatorEquipmentJobService;
        }
    }
}
