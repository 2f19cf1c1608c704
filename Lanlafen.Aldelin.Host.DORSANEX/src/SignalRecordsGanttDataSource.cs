/*
 * Loads signal records for a piece of equipment's Gantt view between from and until. The equipment
 * data service resolves the optional id to a model whose driver identifier selects the records,
 * and each match is wrapped in a SignalRecordModel. When the service does not return available
 * equipment, the method returns an empty array and queries nothing. The constructor stores the
 * context and the service for later reads.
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
using Lanlafen.DORSANEX.Host.Contracts;
using DORSANEX.Core.DO.Context;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SignalRecordsGanttDataSource
    {
        private readonly IDatabaseContext dbContext;
        private readonly IEquipmentDataService equipmentDataService;

        public async Task<SignalRecordModel[]> GetSignalRecordsAsync(
            long? equipmentId,
            DateTimeOffset from, DateTimeOffset until,
            CancellationToken cancellationToken)
        {
            // Only the driver identifier from the resolved model is used here; there is no channel
            // filter, unlike the control-program records.
            if (equipmentDataService.TryGetAvailableEquipment(equipmentId, out EquipmentMainChannelModel equipment)) {
                // Both bounds on Date are inclusive, so records stamped exactly at from or until
                // are returned.
                return await dbContext.Session.Query.All<SignalRecord>()
                    .Where(record => record.DriverIdentifier == equipment.DriverIdentifier &&
                        record.Date >= from && record.Date <= until)
                    .Select(record => new SignalRecordModel(record))
                    .ToArrayAsync(cancellationToken);
            }
            // Returned when the equipment lookup fails.
            return Array.Empty<SignalRecordModel>();
        }

        public SignalRecordsGanttDataSource(IDatabaseContext dbContext, IEquipmentDataService equipmentDataService)
        {
            this.dbContext = dbContext;
            this.equipmentDataService = equipmentDataService;
        }
    }
}
