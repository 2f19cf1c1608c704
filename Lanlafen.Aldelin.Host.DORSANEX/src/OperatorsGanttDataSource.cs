/*
 * Produces Gantt segments for the personal shifts of one piece of equipment. The shifts are
 * filtered by equipment id and narrowed by WhichIntersectPeriod with the given start and end, and
 * each is labelled with the employee's display name in UserName. The equipment data service is
 * asked first whether the equipment is available, and the database is queried through the injected
 * context's session only when it answers yes. Both dependencies are set once by the constructor
 * and never replaced.
 */
using DORSANEX.Core;
using DORSANEX.Core.DO.Context;
using System;
using System.Linq;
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
    public class OperatorsGanttDataSource
    {
        private readonly IDatabaseContext dbContext;
        private readonly IEquipmentDataService equipmentDataService;

        public async Task<OperatorGanttSegment[]> GetOperatorAsync(
            long equipmentId,
            DateTimeOffset start,
            DateTimeOffset end,
            CancellationToken cancellationToken)
        {
            // Starting with an empty array means the method returns a non-null result even when
            // the availability check fails.
            var result = Array.Empty<OperatorGanttSegment>();
            // An unavailable equipment id ends the method here with no database access.
            if (equipmentDataService.IsAvailableEquipment(equipmentId)) {
                // The cancellation token is passed to the asynchronous materialization, so
                // cancelling can stop the query before the array is built.
                result = await dbContext.Session.Query.All<PersonalShift>()
                    .Where(x => x.Equipment.Id == equipmentId)
                    .WhichIntersectPeriod(start, end)
                    .Select(x => new OperatorGanttSegment {
                        Id = x.Id,
                        Start = x.Start,
                        End = x.End,
                        UserName = x.Employee.DisplayName
                    })
                    .ToArrayAsync(cancellationToken);
            }
            return result;
        }

        public OperatorsGanttDataSource(IDatabaseContext dbContext, IEquipmentDataService equipmentDataService)
        {
            this.dbContext = dbContext;
            this.equipmentDataService = equipmentDataService;
        }
    }
}
