/*
 * Creates, closes and updates downtime info entries tied to equipment state records, and after
 * each change builds a model and publishes it. Create loads the record, builds a DowntimeInfo,
 * asks autoclassification for a system-defined reason and creates a reason spanning the record's
 * dates before announcing the start. Close and update first let the autoclassification service do
 * the work, then reload the entry by record id and publish its current state. Notifications always
 * follow the data changes, so subscribers see the state after processing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DowntimeInfoService : IDowntimeInfoService
    {
        private readonly IDowntimeReasonService downtimeReasonService;
        private readonly IDowntimeAutoclassificationService downtimeAutoclassificationService;
        private readonly DowntimeInfoNotifier notifier;

        /// <summary>
        /// Returns null when no entry has that id.
        /// </summary>
        protected DowntimeInfo GetEntity(long id)
        {
            return Query.All<DowntimeInfo>()
                .FirstOrDefault(di => di.Id == id);
        }

        /// <summary>
        /// Returns null when no entry points to the record, and throws if more than one does, since
        /// SingleOrDefault is used.
        /// </summary>
        public DowntimeInfo GetEntityByRecord(long equipmentStateRecordId)
        {
            return Query.All<DowntimeInfo>()
                .SingleOrDefault(di => di.Record.Id == equipmentStateRecordId);
        }

        /// <summary>
        /// The entity is passed on without a null check.
        /// </summary>
        public DowntimeInfoModel GetByRecord(long recordId)
        {
            var entity = GetEntityByRecord(recordId);
            return new DowntimeInfoModel(entity, true);
        }

        public DowntimeInfoModel Create(long equipmentStateRecordId)
        {
            // A missing record throws InvalidOperationException before any entity is built.
            var eqSR = Query.All<EquipmentStateRecord>().SingleOrDefault(r => r.Id == equipmentStateRecordId);
            if (eqSR == null) {
                throw new InvalidOperationException($"Missing {nameof(EquipmentStateRecord)} with id {equipmentStateRecordId}");
            }
            var entity = new DowntimeInfo(eqSR);
            // Autoclassification chooses the reason for the new entry, and the static lookup on
            // DowntimeReasonService turns that choice into the reason passed on.
            var systemDefinedReason = DowntimeReasonService.GetSystemDefinedReason(downtimeAutoclassificationService.GetSystemDefinedReason(entity));
            // The first reason covers the record's full start-to-end range; the last two arguments
            // are passed as null.
            downtimeReasonService.Create(entity, systemDefinedReason, eqSR.StartDate, eqSR.EndDate, null, null);
            // The model is built after the reason is created, so the published model includes it.
            var model = new DowntimeInfoModel(entity, true);
            notifier.NotifyDowntimeStarted(model);
            return model;
        }

        public async Task CloseAsync(long workCenterStateRecordId, DateTimeOffset endDate)
        {
            // Autoclassification runs first, so the model read afterwards already reflects what it
            // changed on close.
            await downtimeAutoclassificationService.HandleWorkCenterStateClosedAsync(workCenterStateRecordId, endDate);
            var entity = GetEntityByRecord(workCenterStateRecordId);
            // No entry for the record means nothing is published.
            if (entity == null) {
                return;
            }
            var model = new DowntimeInfoModel(entity, true);
            notifier.NotifyDowntimeClosed(model);
        }

        public async Task<DowntimeInfoModel> UpdateAsync(long equipmentStateRecordId, DowntimeInfoModel downtimeInfoModel)
        {
            // As with closing, the update is handled by autoclassification; the entity is read
            // again afterwards to build the published and returned model.
            await downtimeAutoclassificationService.HandleUpdateDowntimeAsync(equipmentStateRecordId, downtimeInfoModel);
            var model = new DowntimeInfoModel(GetEntityByRecord(equipmentStateRecordId), true);
            notifier.NotifyDowntimeChanged(model);
            return model;
        }

        public DowntimeInfoService(
            IDowntimeReasonService downtimeReasonService,
            IDowntimeAutoclassificationService downtimeAutoclassificationService,
            DowntimeInfoNotifier notifier)
        {
            this.downtimeReasonService = downtimeReasonService;
            this.downtimeAutoclassificationService = downtimeAutoclassificationService;
            this.notifier = notifier;
        }
    }
}
