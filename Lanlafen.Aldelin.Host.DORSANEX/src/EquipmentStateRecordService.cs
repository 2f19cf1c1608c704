/*
 * Reads equipment state records through the ORM query root and wraps them in models. Single
 * lookups go through a private id search, while list methods return deferred queries that run only
 * when the caller enumerates them.
 */
using System;
using System.Linq;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class EquipmentStateRecordService: IEquipmentStateRecordService
  {
    private EquipmentStateRecord GetEntity(long id)
    {
      var result = Query.All<EquipmentStateRecord>().FirstOrDefault(r => r.Id == id);
      return result;
    }

    public EquipmentStateRecordModel Get(long id)
    {
      // An unknown id returns null.
      var entity = GetEntity(id);
      if (entity == null)
        return null;
      var result = new EquipmentStateRecordModel(entity);
      return result;
    }

    public System.Linq.IQueryable<DowntimeReasonModel> GetDowntimeReasons(long id)
    {
      var result = Query.All<DowntimeReason>()
        .Where(r => r.DowntimeInfo.Record.Id == id)
        .Select(r => new DowntimeReasonModel(r, null));
      return result;
    }

    public void Remove(EquipmentStateRecordModel model)
    {
      // The record must exist: for an unknown id GetEntity returns null and this call then throws.
      GetEntity(model.Id).Remove();
    }

    public System.Linq.IQueryable<EquipmentStateRecordModel> Get(long[] equipmentIdList, DateTimeOffset startDate, DateTimeOffset endDate)
    {
      // Keeps records overlapping the window: started before endDate and either still open or
      // ending after startDate. For example, a record from 08:00 to 09:00 does not match a window
      // starting at 09:00, since 09:00 > 09:00 is false.
      var result = Query.All<EquipmentStateRecord>()
        .Where(r => equipmentIdList.Contains(r.Equipment.Id) && r.StartDate < endDate && (r.EndDate == null || r.EndDate > startDate))
        .Select(r => new EquipmentStateRecordModel(r));
      return result;
    }
  }
}
