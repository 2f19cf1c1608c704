/*
 * Loads a master's registration segments for one piece of equipment within a time range, shaped
 * for a Gantt chart.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MastersGanttDataSource
{
  private readonly IEquipmentDataService equipmentDataService;

  public MastersGanttDataSource(IEquipmentDataService equipmentDataService)
  {
    this.equipmentDataService = equipmentDataService;
  }

  /// <summary>
  /// Returns an empty array without querying when IsAvailableEquipment is false for the id.
  /// </summary>
  public async Task<MasterGanttSegment[]> GetMastersAsync(long equipmentId, DateTimeOffset start, DateTimeOffset end,
    CancellationToken cancellationToken)
  {
    MasterGanttSegment[] masters = [];
    if (equipmentDataService.IsAvailableEquipment(equipmentId))
    {
      // Registrations are filtered by equipment id, narrowed by WhichIntersectPeriod with start
      // and end, and projected to segments named by the master's DisplayName.
      masters = (await (
        from x in Query.All<MasterRegistration>().Where(x => x.Equipment.Id == equipmentId).WhichIntersectPeriod(start,
          end)
        select new MasterGanttSegment()
        {
          Id = x.Id,
          Start = x.Start,
          End = x.End,
          UserName = x.Master.DisplayName,
        }).ToArrayAsync(cancellationToken));
    }

    return masters;
  }
}
