/*
 * Declares downtime info operations. Creation and lookups by record id, as a model or as the
 * entity, are synchronous. Closing at an end date and updating from a model are asynchronous.
 */
using System;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDowntimeInfoService
    {
        public DowntimeInfoModel Create(long equipmentStateRecordId);

        public Task CloseAsync(long workCenterStateRecordId, DateTimeOffset endDate);

        public Task<DowntimeInfoModel> UpdateAsync(
            long equipmentStateRecordId,
            DowntimeInfoModel downtimeInfoModel);

        public DowntimeInfoModel GetByRecord(long recordId);

        public DowntimeInfo GetEntityByRecord(long equipmentStateRecordId);
    }
}
