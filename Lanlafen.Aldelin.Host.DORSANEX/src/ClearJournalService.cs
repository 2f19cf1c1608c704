/*
 * Deletes old and surplus rows from journal tables, either for a stored clear-journal settings
 * entry looked up by id or for an explicit type, cutoff and row limit. Clear(long) turns the
 * entry's day count into a cutoff and delegates to the typed Clear, which sets a per-type
 * in-progress flag in the shared status service, runs the deletion, then clears the flag and
 * records the result. ClearJournal chooses the entity, time filter and ordering for each journal
 * type. Event-log types go through ClearEventLogBase, which limits rows per driver identifier; the
 * other types go through ClearEntity, which deletes in batches and limits the table as a whole.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using static Lanlafen.Orm.Session;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ClearJournalService : IClearJournalService
    {
        private readonly IDomainResolver domainResolver;
        private readonly ILogger logger;
        private readonly IReadRepository<ClearJournalViewModel> clearJournalRepository;
        private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
        private readonly IClearJournalStatusService clearJournalStatusService;
        /// <summary>
        /// Upper bound on rows loaded and removed in one transaction by ClearEntity; it also caps
        /// each step of the row-limit pass.
        /// </summary>
        private const int RemoveBatchSize = 10000;

        public ClearJournalService(
            IDomainResolver domainResolver,
            ILogger<ClearJournalService> logger,
            IReadRepository<ClearJournalViewModel> clearJournalRepository,
            IDateTimeOffsetProvider dateTimeOffsetProvider,
            IClearJournalStatusService clearJournalStatusService
        )
        {
            this.domainResolver = domainResolver;
            this.logger = logger;
            this.clearJournalRepository = clearJournalRepository;
            this.dateTimeOffsetProvider = dateTimeOffsetProvider;
            this.clearJournalStatusService = clearJournalStatusService;
        }

        /// <summary>
        /// Runs a clear from a stored settings entry; an unknown id returns a failed result without
        /// touching the in-progress flags or the stored results.
        /// </summary>
        public ClearResult Clear(long id)
        {
            if (!clearJournalRepository.TryGet(id, out var result))
            {
                return new ClearResult()
                {
                    Name = id.ToString(),
                    IsSuccess = false,
                    Message = $"Entity does not exist id = {id}",
                    Timestamp = dateTimeOffsetProvider.Now
                };
            }

            // The cutoff is the current time minus the entry's day count; with Days = 30, rows
            // stamped more than thirty days before now match the time filter.
            var toDate = dateTimeOffsetProvider.Now.AddDays(-result.Days);

            return Clear(result.Type, toDate, result.MaxRecordCount);
        }

        /// <summary>
        /// Returns a failed result instead of throwing, both when a clear of the same type is
        /// already running and when the deletion raises an exception.
        /// </summary>
        public ClearResult Clear(ClearJournalType type, DateTimeOffset toDate, int? maxRecordsCount)
        {
            var typeName = type.ToString();

            // A type with no entry in the map leaves inProgress false, so a first clear of any
            // type proceeds.
            clearJournalStatusService.ClearInProgress.TryGetValue(type, out var inProgress);

            if (inProgress)
            {
                return new ClearResult()
                {
                    Name = typeName,
                    IsSuccess = false,
                    Message = "Clear already in progress",
                    Timestamp = dateTimeOffsetProvider.Now
                };
            }

            // The flag is set before any deletion starts, so a second call for the same type made
            // while this one runs gets the "already in progress" result.
            clearJournalStatusService.ClearInProgress.AddOrUpdate(type, true, (_,_) => true);

            ClearResult result = null;
            try
            {
                logger.LogDebug("Clearing journal {type}", typeName);

                var totalRemoved = ClearJournal(type, toDate, maxRecordsCount);

                logger.LogDebug("Totally rows removed: {totalRemoved}.", totalRemoved);

                result = new ClearResult
                {
                    Name = typeName, IsSuccess = true, RemovedItemsCount = totalRemoved, Timestamp = dateTimeOffsetProvider.Now
                };
            }
            catch (Exception e)
            {
                logger.LogError(e, "Could not clear journal {typeName}", typeName);
                result = new ClearResult()
                {
                    Name = typeName, IsSuccess = false, Message = e.Message, Timestamp = dateTimeOffsetProvider.Now
                };
            }
            finally
            {
                // Runs on success and on failure, so the type is never left marked as running; the
                // last result, successful or not, replaces any earlier one stored for the type.
                clearJournalStatusService.ClearInProgress.AddOrUpdate(type, false, (_,_) => false);
                clearJournalStatusService.ClearResults.AddOrUpdate(type, result, (_, _) => result);
            }

            return result;
        }

        /// <summary>
        /// Maps each journal type to its entity query, a "older than toDate" filter on that
        /// entity's own time column, and the ordering used to choose which rows go first under the
        /// row limit. An unlisted type throws NotImplementedException, which Clear reports as a
        /// failed result carrying the exception message.
        /// </summary>
        private int ClearJournal(ClearJournalType type, DateTimeOffset toDate, int? maxRecordsCount)
        {
            switch (type)
            {
                case ClearJournalType.MachineStatisticsEvent:
                    // Event-log types are limited per DriverIdentifier, oldest TimeStamp first,
                    // rather than across the whole table.
                    return ClearEventLogBase<MachineStatisticsEvent>(
                        session => session.Query.All<MachineStatisticsEvent>(),
                        x => x.TimeStamp < toDate,
                        (query, driverIdentifier) => query
                            .Where(ev => ev.DriverIdentifier == driverIdentifier)
                            .OrderBy(x => x.TimeStamp),
                        maxRecordsCount
                        );

                case ClearJournalType.NCProgramEvent:
                    return ClearEventLogBase<NCProgramEvent>(
                        session => session.Query.All<NCProgramEvent>(),
                        x => x.TimeStamp < toDate,
                        (query, driverIdentifier) => query
                            .Where(ev => ev.DriverIdentifier == driverIdentifier)
                            .OrderBy(x => x.TimeStamp),
                        maxRecordsCount);

                case ClearJournalType.NCSubProgramEvent:
                    return ClearEventLogBase<NCSubProgramEvent>(
                        session => session.Query.All<NCSubProgramEvent>(),
                        x => x.TimeStamp < toDate,
                        (query, driverIdentifier) => query
                            .Where(ev => ev.DriverIdentifier == driverIdentifier)
                            .OrderBy(x => x.TimeStamp),
                        maxRecordsCount);

                case ClearJournalType.MessageEvent:
                    return ClearEntity<MessageEvent, DateTimeOffset>(
                        session => session.Query.All<MessageEvent>(),
                        x => x.TimeStamp < toDate,
                        x => x.TimeStamp,
                        maxRecordsCount);

                case ClearJournalType.ControlProgramEventRecord:
                    return ClearEntity<ControlProgramEventRecord, DateTimeOffset>(
                        session => session.Query.All<ControlProgramEventRecord>(),
                        x => x.TimeStamp < toDate,
                        x => x.TimeStamp,
                        maxRecordsCount);

                case ClearJournalType.DownloadProgramRecord:
                    return ClearEntity<DownloadProgramRecord, DateTimeOffset>(
                        session => session.Query.All<DownloadProgramRecord>(),
                        x => x.Timestamp < toDate,
                        x => x.Timestamp,
                        maxRecordsCount);

                case ClearJournalType.DownloadSubProgramRecord:
                    return ClearEntity<DownloadSubProgramRecord, DateTimeOffset>(
                        session => session.Query.All<DownloadSubProgramRecord>(),
                        x => x.Timestamp < toDate,
                        x => x.Timestamp,
                        maxRecordsCount);

                case ClearJournalType.EquipmentStateRecord:
                    return ClearEntity<EquipmentStateRecord, DateTimeOffset>(
                        session => session.Query.All<EquipmentStateRecord>(),
                        x => x.StartDate < toDate,
                        x => x.StartDate,
                        maxRecordsCount);

                case ClearJournalType.EquipmentSwitchedOffStatisticRecord:
                    // This entity's time column is a DateTime, so the key type differs from the
                    // DateTimeOffset used by the other cases.
                    return ClearEntity<EquipmentSwitchedOffStatisticRecord, DateTime>(
                        session => session.Query.All<EquipmentSwitchedOffStatisticRecord>(),
                        x => x.CreatedOn < toDate,
                        x => x.CreatedOn,
                        maxRecordsCount);

                case ClearJournalType.MachineModeRecord:
                    return ClearEntity<MachineModeRecord, DateTimeOffset>(
                        session => session.Query.All<MachineModeRecord>(),
                        x => x.StartDate < toDate,
                        x => x.StartDate,
                        maxRecordsCount);

                case ClearJournalType.MachineStateRecord:
                    return ClearEntity<MachineStateRecord, DateTimeOffset>(
                        session => session.Query.All<MachineStateRecord>(),
                        x => x.StartDate < toDate,
                        x => x.StartDate,
                        maxRecordsCount);

                case ClearJournalType.ProcessingProgramRecord:
                    return ClearEntity<ProcessingProgramRecord, DateTimeOffset>(
                        session => session.Query.All<ProcessingProgramRecord>(),
                        x => x.StartDate < toDate,
                        x => x.StartDate,
                        maxRecordsCount);

                case ClearJournalType.ProductionConfirmRecord:
                    return ClearEntity<ProductionConfirmRecord, DateTimeOffset>(
                        session => session.Query.All<ProductionConfirmRecord>(),
                        x => x.TimeStamp < toDate,
                        x => x.TimeStamp,
                        maxRecordsCount);

                case ClearJournalType.ServerStatusRecord:
                    return ClearEntity<ServerStatusRecord, DateTimeOffset>(
                        session => session.Query.All<ServerStatusRecord>(),
                        x => x.StartDate < toDate,
                        x => x.StartDate,
                        maxRecordsCount);

                case ClearJournalType.SignalRecord:
                    return ClearEntity<SignalRecord, DateTimeOffset>(
                        session => session.Query.All<SignalRecord>(),
                        x => x.Date < toDate,
                        x => x.Date,
                        maxRecordsCount);

                case ClearJournalType.SubProgramRecord:
                    return ClearEntity<SubProgramRecord, DateTimeOffset>(
                        session => session.Query.All<SubProgramRecord>(),
                        x => x.StartDate < toDate,
                        x => x.StartDate,
                        maxRecordsCount);

                case ClearJournalType.IndicatorValidationRecord:
                    return ClearEntity<IndicatorValidationRecord, DateTimeOffset>(
                        session => session.Query.All<IndicatorValidationRecord>(),
                        x => x.StartDate < toDate,
                        x => x.StartDate,
                        maxRecordsCount);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Loads every row the query yields into memory, removes them through the Current session,
        /// and returns how many were removed; callers bound the size through Take.
        /// </summary>
        private static int RemoveEntities<T>(IQueryable<T> query) where T : Orm.IEntity {
            var entities = query.ToArray();
            Current.Remove(entities);

            return entities.Length;
        }

        /// <summary>
        /// Works in two passes within one update session, each transaction reading the query again
        /// so later batches see the effect of earlier ones. The time pass repeats batches of at
        /// most RemoveBatchSize until a batch removes nothing. The optional count pass then removes
        /// the oldest rows by orderPredicate until the table holds at most maxRecordsCount rows.
        /// The returned total is the sum over both passes.
        /// </summary>
        private int ClearEntity<T, TKey>(
            Func<Orm.Session, IQueryable<T>> queryFactory,
            System.Linq.Expressions.Expression<Func<T, bool>> timePredicate,
            System.Linq.Expressions.Expression<Func<T, TKey>> orderPredicate,
            int? maxRecordsCount) where T : class, Orm.IEntity
        {
            // The session is disposed when the method returns; every batch below runs in its own
            // transaction on it, so batches committed before a failure stay removed.
            using var impersonatedSession = domainResolver.Demand().OpenUpdateSession();
            var query = queryFactory(impersonatedSession.Session);

            var totalRemoved = 0;

            var removed = 0;
            do
            {
                // Each batch takes only up to RemoveBatchSize matching rows, so memory use per
                // transaction is bounded; a batch returning 0 ends the loop.
                impersonatedSession.Session.ExecuteTransactionally(() => { removed = RemoveEntities(query.Where(timePredicate).Take(RemoveBatchSize)); } );
                totalRemoved += removed;
                logger.LogDebug("By date condition rows removed: {removed}, total: {totalRemoved}.", removed, totalRemoved);
            }
            while (removed > 0);


            // Without a row limit, only the time pass runs.
            if (!maxRecordsCount.HasValue)
            {
                return totalRemoved;
            }

            do
            {
                impersonatedSession.Session.ExecuteTransactionally(() =>
                {
                    var items = query.OrderBy(orderPredicate);
                    // The excess over the limit, capped at one batch and floored at zero. With
                    // 25,000 rows and a limit of 5,000, the steps remove 10,000, then 10,000, then
                    // compute 5,000 − 5,000 = 0 and stop, for 20,000 removed in this pass.
                    var toRemoveCount = Math.Max(Math.Min(items.Count() - maxRecordsCount.Value, RemoveBatchSize), 0);

                    // A non-positive count skips the query, and removed = 0 ends the loop.
                    removed = toRemoveCount > 0 ? RemoveEntities(items.Take(toRemoveCount)) : 0;
                });
                totalRemoved += removed;

                logger.LogDebug("By total count condition rows removed: {removed}, total: {totalRemoved}.", removed, totalRemoved);
            }
            while (removed > 0);

            return totalRemoved;
        }

        /// <summary>
        /// Unlike ClearEntity, the time pass here removes every matching row in a single
        /// transaction with no batch limit. The count pass keeps at most maxRecordsCount rows for
        /// each DriverIdentifier separately, and maxCountQueryFunc supplies the per-driver filter
        /// and the oldest-first ordering.
        /// </summary>
        private int ClearEventLogBase<T>(
            Func<Orm.Session, IQueryable<T>> queryFactory,
            System.Linq.Expressions.Expression<Func<T, bool>> timePredicate,
            Func<IQueryable<T>, Guid, IQueryable<T>> maxCountQueryFunc,
            int? maxRecordsCount) where T : EventLogBase

        {
            using var impersonatedSession = domainResolver.Demand().OpenUpdateSession();
            var query = queryFactory(impersonatedSession.Session);

            var removedByTime = 0;
            impersonatedSession.Session.ExecuteTransactionally(() =>
            {
                // All rows older than the cutoff are loaded and removed at once, so the size of
                // this transaction grows with the number of expired rows.
                removedByTime = RemoveEntities(query.Where(timePredicate));
            });

            if (!maxRecordsCount.HasValue)
            {
                return removedByTime;
            }

            logger.LogInformation(
                "Removing using max records count: {maxRecordsCount}, group by identifier field: {field}.",
                maxRecordsCount.Value,
                nameof(EventLogBase.DriverIdentifier)
            );
            // Starts empty so the loop below does nothing if the grouping query returns no
            // drivers.
            var drvIdsToClear = Array.Empty<Guid>();
            impersonatedSession.Session.ExecuteTransactionally(() =>
            {
                // Only drivers whose row count is above the limit after the time pass are
                // selected, so drivers within the limit cost no further queries.
                drvIdsToClear = query.GroupBy(eventLog => eventLog.DriverIdentifier)
                    .Where(group => group.Count() > maxRecordsCount.Value)
                    .Select(group => group.Key)
                    .Distinct()
                    .ToArray();
            });

            var tortalRemoved = removedByTime;
            foreach (var drvIdToClear in drvIdsToClear)
            {
                var existedCount = 0;
                var removedCount = 0;

                // Each driver is trimmed in its own transaction, and the count is read again
                // inside it, so a driver that has dropped to the limit or below by then removes
                // nothing.
                impersonatedSession.Session.ExecuteTransactionally(() =>
                {
                    var list = maxCountQueryFunc(query, drvIdToClear);
                    existedCount = list.Count();
                    if (existedCount > maxRecordsCount.Value)
                    {
                        // Removes the oldest surplus rows under maxCountQueryFunc's ordering; a
                        // driver with 1,200 rows and a limit of 1,000 loses its 200 oldest.
                        removedCount = RemoveEntities(list.Take(existedCount - maxRecordsCount.Value));
                    }
                });

                logger.LogInformation(
                    "Removed records: {removedCount} from {existedCount} by max records count: {maxRecordsCount} and driver identifier: {drvIdToClear}.",
                    removedCount,
                    existedCount,
                    maxRecordsCount.Value,
                    drvIdToClear
                );

                // The sum of the time pass and every driver's trim is what the method returns.
                tortalRemoved += removedCount;
            }

            return tortalRemoved;
        }
    }
}
