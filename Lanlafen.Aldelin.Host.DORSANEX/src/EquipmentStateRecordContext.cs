/*
 * Loads equipment state records as models through RecordContextBase and caches them in one
 * MemoryCache shared by all instances. When short-downtime filtering is on, GetModelRecords orders
 * the models by Id. It then folds each state that downtimeReasonService marks as short into the
 * state before it by extending that state's end date. ReloadCacheModelEntity swaps in a fresh
 * model for a changed record in every cached period list that already holds it.
 * GetEntityRecordsQuery supplies the database query that the base class runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class EquipmentStateRecordContext : RecordContextBase<EquipmentStateRecord, EquipmentStateRecordModel, long>
    {
        /// <summary>
        /// Static, so cached lists outlive any one context and are shared by all instances.
        /// </summary>
        private static readonly MemoryCache cache = new MemoryCache("equipmentStateRecordContext");
        private readonly IDowntimeReasonService downtimeReasonService;
        private readonly TimeSpan shortDowntimeDuration;
        private readonly bool ignoreShortDowntime;

        protected override MemoryCache Cache => cache;

        protected override Func<EquipmentStateRecord, EquipmentStateRecordModel> GetModel => r =>
            new EquipmentStateRecordModel(r);

        public override string ModelEventLogId => EquipmentStateRecordModel.EquipmentStateInfoId;

        public EquipmentStateRecordContext([NotNull] IDowntimeReasonService downtimeReasonService,
            bool ignoreShortDowntime, TimeSpan shortDowntimeDuration,
            global::DORSANEX.Core.Services.IDateTimeOffsetProvider dateTimeOffsetProvider) : base(dateTimeOffsetProvider)
        {
            // The service is required because GetEquipmentStatesWithoutShortDowntime calls it for
            // every non-null model.
            this.downtimeReasonService = downtimeReasonService ??
                                         throw new ArgumentNullException(nameof(downtimeReasonService));
            this.ignoreShortDowntime = ignoreShortDowntime;
            this.shortDowntimeDuration = shortDowntimeDuration;
        }

        public override List<EquipmentStateRecordModel> GetModelRecords(long key, DateTimeOffset dateFrom,
            DateTimeOffset dateUntil, bool fromQuery = false)
        {
            var list = base.GetModelRecords(key, dateFrom, dateUntil, fromQuery);

            // Filtering is skipped when it is switched off or the threshold is zero or negative.
            if (!ignoreShortDowntime || shortDowntimeDuration <= TimeSpan.Zero)
            {
                return list;
            }

            // The list is checked for ascending Id first, so sorting is done only when some
            // neighbour pair is out of order.
            var isNeedSort = false;
            for (var i = 0; i < list.Count - 1; i++)
            {
                if (list[i].Id <= list[i + 1].Id)
                {
                    continue;
                }

                isNeedSort = true;
                break;
            }

            if (isNeedSort)
            {
                list = list.OrderBy(m => m.Id).ToList();
            }

            return GetEquipmentStatesWithoutShortDowntime(list);
        }

        /// <summary>
        /// Nothing is added to the cache: only lists already cached for a period, and already
        /// holding a model with this record's Id, are changed. Periods run from the local date of
        /// the start to the end, or to now for an open record.
        /// </summary>
        public void ReloadCacheModelEntity(EquipmentStateRecord record)
        {
            var dateFrom = record.StartDate.LocalDateTime.Date;

            DateTimeOffset dateUntil;
            if (record.EndDate != null)
            {
                dateUntil = record.EndDate.Value.LocalDateTime;
            }
            else
            {
                dateUntil = DateTimeOffset.Now;
            }

            var periods = CacheContextBase.GetCacheDatePeriods(dateFrom, dateUntil);
            foreach (var period in periods)
            {
                // A period without both bounds cannot form a key and is skipped.
                if (period.CacheStart == null || period.CacheEnd == null)
                {
                    continue;
                }

                var key = CacheContextBase.GetCacheKey(record.Id, period.CacheStart.Value, period.CacheEnd.Value);

                if (!cache.Contains(key))
                {
                    continue;
                }

                var cachedValues = (List<EquipmentStateRecordModel>)cache[key];
                var cachedValueIndex = cachedValues.FindIndex(m => m.Id == record.Id);

                if (cachedValueIndex >= 0)
                {
                    // The model is replaced inside the cached list itself, so later cache reads
                    // see the new values.
                    cachedValues[cachedValueIndex] = GetModel(record);
                }
            }
        }

        /// <summary>
        /// Selects the equipment's records that overlap the window, with open records (null
        /// EndDate) counted as still running. A record ending exactly at startDate is left out
        /// because the comparison is strict.
        /// </summary>
        protected override IQueryable<EquipmentStateRecord> GetEntityRecordsQuery(long equipmentId,
            DateTimeOffset startDate, DateTimeOffset endDate)
        {
            return Orm.Query.All<EquipmentStateRecord>()
                .Where(r =>
                    r.Equipment.Id == equipmentId && r.StartDate < endDate &&
                    (r.EndDate == null || r.EndDate > startDate))
                .OrderBy(r => r.StartDate);
        }

        /// <summary>
        /// Each short-downtime model is folded into the kept model before it. For example, A
        /// 8:00–9:00, short B 9:00–9:02, then C gives A 8:00–9:02 and C. Several short ones in a
        /// row keep extending the same entry. A short model with nothing kept before it is dropped.
        /// </summary>
        private List<EquipmentStateRecordModel> GetEquipmentStatesWithoutShortDowntime(
            List<EquipmentStateRecordModel> list)
        {
            var result = new List<EquipmentStateRecordModel>(list.Count);
            EquipmentStateRecordModel prevModel = null;

            foreach (var m in list)
            {
                if (m == null || !downtimeReasonService.IsShortDowntime(m.EquipmentId, m, ignoreShortDowntime,
                        shortDowntimeDuration))
                {
                    // A null entry is kept as is and leaves prevModel null, so a short downtime
                    // right after it is dropped.
                    prevModel = m;

                    result.Add(prevModel);
                }
                else if (prevModel != null)
                {
                    // The last kept entry is swapped for a copy whose EndDate is changed, rather
                    // than editing prevModel directly.
                    result.RemoveAt(result.Count - 1);

                    var newModel = (EquipmentStateRecordModel)prevModel.Clone();
                    newModel.EndDate = m.EndDate;
                    prevModel = newModel;

                    result.Add(newModel);
                }
            }

            return result;
        }
    }
}
