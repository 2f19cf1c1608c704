/*
 * Builds personal shift segments for one piece of equipment's Gantt view. It selects the
 * PersonalShift rows whose equipment id matches, narrows them with WhichIntersectPeriod over start
 * and end, and projects each to its id, start, end and the employee's display name as
 * EmployeeName. The equipment data service gates the query: unavailable equipment yields an empty
 * array. The database context and the service come in through the constructor and are only read
 * afterwards.
 */
using DORSANEX.Core;
using System;
using System.Linq;
using DORSANEX.Core.DO.Context;
using System.Threading;
using System.Threading.Tasks;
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

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class PersonalShiftsGanttDataSource
    {
        private readonly IDatabaseContext dbContext;
        private readonly IEquipmentDataService equipmentDataService;

        public async Task<PersonalShiftGanttSegment[]> GetPersonalShiftsAsync(
            long equipmentId,
            DateTimeOffset start,
            DateTimeOffset end,
            CancellationToken cancellationToken)
        {
            // This default is returned unchanged when the availability check fails, so callers
            // never get null.
            var result = Array.Empty<PersonalShiftGanttSegment>();
            if (equipmentDataService.IsAvailableEquipment(equipmentId)) {
                // Cancellation reaches the asynchronous array materialization through the passed
                // token.
                result = await dbContext.Session.Query.All<PersonalShift>()
                    .Where(x => x.Equipment.Id == equipmentId)
                    .WhichIntersectPeriod(start, end)
                    .Select(x => new PersonalShiftGanttSegment {
                        Id = x.Id,
                        Start = x.Start,
                        End = x.End,
                        EmployeeName = x.Employee.DisplayName
                    })
                    .ToArrayAsync(cancellationToken);
            }
            return result;
        }

        public PersonalShiftsGanttDataSource(IDatabaseContext dbContext, IEquipmentDataService equipmentDataService)
        {
            this.dbContext = dbContext;
            this.equipmentDataService = equipmentDataService;
        }
    }
}
