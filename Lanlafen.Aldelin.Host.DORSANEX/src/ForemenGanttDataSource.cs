/*
 * Loads the foreman shifts for one work center within a time window and turns each into a Gantt
 * segment holding its id, start, end and the foreman's display name.
 */
using DORSANEX.Core.DO.Context;
using System;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.Orm;
using System.Linq;
using System.Linq.Expressions;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ForemenGanttDataSource
{
    private readonly IDatabaseContext dbContext;
    private readonly IEquipmentDataService equipmentDataService;

    public async Task<ForemanGanttSegment[]> GetForemenAsync(long equipmentId, DateTimeOffset start, DateTimeOffset end, CancellationToken cancellationToken)
    {
        ForemanGanttSegment[] preResult = Array.Empty<ForemanGanttSegment>();
        // If the equipment data service does not report the equipment as available, no query runs
        // and an empty array is returned.
        if (equipmentDataService.IsAvailableEquipment(equipmentId))
        {
            preResult = await dbContext.Session.Query.All<ForemanShift>()
                .Where(x => x.WorkCenter.Id == equipmentId)
                .WhichIntersectPeriod(start, end)
                .Select(x => new ForemanGanttSegment
                {
                    Id = x.Id,
                    Start = x.Start,
                    End = x.End,
                    UserName = x.Foreman.DisplayName,
                })
                .ToArrayAsync(cancellationToken);
        }

        return preResult;
    }

    public ForemenGanttDataSource(IDatabaseContext dbContext, IEquipmentDataService equipmentDataService)
    {
        this.dbContext = dbContext;
        this.equipmentDataService = equipmentDataService;
    }
}
