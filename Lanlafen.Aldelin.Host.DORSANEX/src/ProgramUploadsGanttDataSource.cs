/*
 * Loads control-program event records for a piece of equipment's Gantt view within a time window.
 * The equipment service resolves an optional equipment id to a model that supplies the driver
 * identifier and the main channel. Records are matched by that driver identifier and by a channel,
 * not by equipment id. Each match is wrapped in a ControlProgramEventRecordModel. Any equipment
 * the service does not report as available yields an empty array.
 */
using DORSANEX.Core;
using System;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Authorization;
using Lanlafen.DORSANEX.Host.Localization;
using DORSANEX.Core.Settings;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Orm;
using Microsoft.AspNetCore.Http;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;
using System.Threading.Tasks;
using DORSANEX.Core.Localization;
using DORSANEX.Core.DO.Context;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProgramUploadsGanttDataSource
    {
        private readonly IDatabaseContext dbContext;
        private readonly IEquipmentDataService equipmentDataService;

        public async Task<ControlProgramEventRecordModel[]> GetControlProgramEventRecordsAsync(
            long? equipmentId,
            int? channel,
            DateTimeOffset from,
            DateTimeOffset until,
            CancellationToken cancellationToken)
        {
            // The out model is used below for both the driver identifier and the fallback channel,
            // so no query runs unless the lookup succeeds.
            if (equipmentDataService.TryGetAvailableEquipment(equipmentId, out EquipmentMainChannelModel equipment)) {
                // When the caller passes no channel, the equipment's main channel is used. For
                // example, a null channel with MainChannel 1 returns channel 1 records.
                channel ??= equipment.MainChannel;
                // Both ends of the window are inclusive. A record stamped exactly at from or at
                // until is included.
                return await dbContext.Session.Query.All<ControlProgramEventRecord>()
                    .Where(record =>
                        record.DriverIdentifier == equipment.DriverIdentifier &&
                        record.Channel == channel &&
                        record.TimeStamp >= from &&
                        record.TimeStamp <= until)
                    .Select(record => new ControlProgramEventRecordModel(record))
                    .ToArrayAsync(cancellationToken);
            }
            // Returned when the equipment lookup fails.
            return Array.Empty<ControlProgramEventRecordModel>();
        }

        public ProgramUploadsGanttDataSource(IDatabaseContext dbContext, IEquipmentDataService equipmentDataService)
        {
            this.dbContext = dbContext;
            this.equipmentDataService = equipmentDataService;
        }
    }
}
