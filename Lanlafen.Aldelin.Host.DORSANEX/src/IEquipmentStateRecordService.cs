/*
 * Declares state record access: one record by id, a composable query over equipment ids and a date
 * range, removal of a record, and a record's downtime reasons.
 */
using System;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IEquipmentStateRecordService
    {
        EquipmentStateRecordModel Get(long id);

        IQueryable<EquipmentStateRecordModel> Get(long[] equipmentIdList, DateTimeOffset startDate, DateTimeOffset endDate);

        void Remove(EquipmentStateRecordModel record);

        IQueryable<DowntimeReasonModel> GetDowntimeReasons(long id);
    }
}
