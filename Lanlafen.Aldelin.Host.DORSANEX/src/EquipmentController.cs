/*
 * Exposes two equipment endpoints: one forwards a driver variable write to the DORSANEX server
 * that hosts the equipment, and the other reports the latest machine state for each requested
 * equipment id. Write finds the server and driver through the database session, while the state
 * query reads only from an injected record context singleton.
 */
using DORSANEX.Core.Microservice;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Every action needs an authenticated user; only Write also demands the driver-write
    /// permission.
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    public class EquipmentController : Controller
    {
        private readonly IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient;
        private readonly IDatabaseContext dbContext;

        [Demand(DORSANEXPermission.WriteToDriver)]
        [HttpPost("write/{equipmentId}")]
        public Task Write(long equipmentId, [FromBody] DriverWriteData data, CancellationToken cancellationToken)
        {
            // The equipment row supplies the target server and the driver identifier, so the
            // request body carries only the variable URL and the values.
            var equipment = dbContext.Session.Query.Single<Equipment>(equipmentId);
            var driverId = equipment.DriverIdentifier;
            // The task is returned without awaiting, so the request finishes when the remote write
            // does, and a client disconnect cancels it through the token.
            return dorsanexServerSettingsRestClient.WriteVariableByUrlAsync(equipment.Server.ToDorsanexServerEndpoint(), driverId, data.Url, data.Values, cancellationToken);
        }

        /// <summary>
        /// This method returns the current machine state for the requested equipment.
        /// </summary>
        /// <param name="equipmentIds">List of equipment Ids</param>
        /// <param name="equipmentStateRecordContextSingleton">EquipmentStateRecord context</param>
        /// <returns>Array of current equipment states</returns>
        [HttpPost("GetCurrentEquipmentState")]
        public CurrentEquipmentStateDto[] GetCurrentEquipmentState([FromBody] long[] equipmentIds,
            [FromServices] EquipmentStateRecordContextSingleton equipmentStateRecordContextSingleton)
        {
            return equipmentIds.Select(id =>
            {
                // Both time bounds are the current time; ordering by start date descending and
                // taking the first keeps the latest record when several come back.
                var equipmentStateRecord = equipmentStateRecordContextSingleton.EquipmentStateRecordContext
                    .GetModelRecords(id, DateTime.Now, DateTime.Now, false)
                    .OrderByDescending(c => c.StartDate)
                    .FirstOrDefault();

                // With no record, the requested id is echoed with state Undefined and the current
                // time, so the output has one entry per requested id, in request order, duplicates
                // included.
                return equipmentStateRecord != null 
                    ? new CurrentEquipmentStateDto {EquipmentId = equipmentStateRecord.EquipmentId, State = equipmentStateRecord.Type, Timestamp = equipmentStateRecord.StartDate } 
                    : new CurrentEquipmentStateDto { EquipmentId = id, State = MachineStateType.Undefined, Timestamp = DateTimeOffset.Now };
            }).ToArray();
        }

        public EquipmentController(IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient, IDatabaseContext dbContext)
        {
            this.dbContext = dbContext;
            this.dorsanexServerSettingsRestClient = dorsanexServerSettingsRestClient;
        }

        public class DriverWriteData
        {
            public string Url { get; set; }
            public string[] Values { get; set; }
        }
    }
}
