/*
 * Lists the state records of the accessible work centers between from and to as one flat list,
 * each item tagged with the work center's id, name and inventory number. Work centers are read one
 * after another in name order, so the output comes grouped by work center and sorted by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Lanlafen.DORSANEX.Host.Analytics.Providers.WorkCenterState;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Analytics.Analytics.WorkCenterStates
{
  public class WorkCenterStatesAnalytic: IWorkCenterStatesAnalytic
  {
    private readonly IEquipmentDataService         workCenterService;
    private readonly WorkCenterStateRecordProvider workCenterStateRecordProvider;

    public async System.Threading.Tasks.Task<IReadOnlyList<WorkCenterStateItem>> GetDataAsync(
      IReadOnlyCollection<long> workCenterIds,
      DateTimeOffset from, 
      DateTimeOffset to, 
      CancellationToken cancellationToken)
    {
      // No department ids are passed, so only the given work center ids narrow the request. The
      // ordering and projection run lazily when the loop enumerates them.
      var workCenters = workCenterService
        .GetAvailableEquipments<EquipmentInventoryNumberModel>(workCenterIds, null)
        .OrderBy(x => x.Name)
        .Select(x => (x.Id, x.InventoryNumber, x.Name));

      var result = new List<WorkCenterStateItem>();
      foreach (var workCenter in workCenters)
      {
        // Records are streamed for one work center at a time, and their order is kept. Each record
        // yields exactly one result item.
        await foreach (var item in workCenterStateRecordProvider.GetRecordsAsync(workCenter.Id, from, to, cancellationToken))
        {
          result.Add(new WorkCenterStateItem
          {
            WorkCenterId = workCenter.Id,
            WorkCenterName = workCenter.Name,
            WorkCenterInventoryNumber = workCenter.InventoryNumber,
            WorkCenterState = item.Type,
            Start = item.Start,
            End = item.End
          });
        }
      }

      return result;
    }

    public WorkCenterStatesAnalytic(
      IEquipmentDataService workCenterService,
      WorkCenterStateRecordProvider workCenterStateRecordProvider)
    {
      this.workCenterService = workCenterService;
      this.workCenterStateRecordProvider = workCenterStateRecordProvider;
    }
  }
}
