/*
 * Deletes ORM entities in two passes: first every row matching a time predicate, then, when a
 * maximum count is given, the oldest rows beyond that count. Each batch of at most 10,000 rows
 * runs in its own executor call, so every batch gets its own scoped database context. Both loops
 * repeat until a batch removes nothing. The grouped variant applies the count limit separately to
 * each group key and sums the removals from all passes.
 */
#region Usings

using System.Linq.Expressions;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;

#endregion

namespace DORSANEX.Core.Cleaning;

/// <summary>
///     Ядро очистки
/// </summary>
public class CoreCleaner : ICoreCleaner
{
    /// <summary>
    ///     Размер пачки для одного запроса удаления
    /// </summary>
    private const int RemoveBatchSize = 10_000;

    /// <summary>
    ///     Исполнитель кода с использованием <see cref="IDatabaseContext" />
    /// </summary>
    private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;

    /// <summary>
    ///     Логгер
    /// </summary>
    private readonly ILogger<CoreCleaner> logger;

    /// <summary>
    ///     Удалить сущности
    /// </summary>
    private static int RemoveEntities<T>(Session session, IQueryable<T> query) where T : Entity
    {
        // Materializing the batch hands session.Remove concrete entities and makes the returned
        // count equal to the number passed for removal.
        var entities = query.ToArray();
        session.Remove(entities);
        return entities.Length;
    }

    /// <summary>
    ///     Удалить записи батчами по времени
    /// </summary>
    private int RemoveByTimeInBatches<T>(Func<Session, IQueryable<T>> queryFactory,
        Expression<Func<T, bool>> timePredicate)
        where T : Entity
    {
        var totalRemoved = 0;
        var removedInBatch = 0;
        // The loop ends only on an empty batch, so it relies on each batch's removals no longer
        // matching the next query. For example, 25,000 matching rows give batches of 10,000,
        // 10,000, 5,000 and 0, which is four executor calls and a total of 25,000.
        do
        {
            dbContextExecutor.Execute(dbContext =>
            {
                // removedInBatch is written inside the executor's lambda and read after it
                // returns, which is why it is declared outside the loop.
                removedInBatch = RemoveEntities(dbContext.Session,
                    queryFactory(dbContext.Session).Where(timePredicate).Take(RemoveBatchSize));
            });
            logger.LogDebug("By time removed {Removed} rows in batch", removedInBatch);

            totalRemoved += removedInBatch;
        } while (removedInBatch > 0);

        return totalRemoved;
    }

    /// <summary>
    ///     Удалить записи батчами по максимальному количеству записей
    /// </summary>
    private int RemoveByCountInBatches<T, TOrderKey>(Func<Session, IQueryable<T>> queryFactory,
        Expression<Func<T, TOrderKey>> orderPredicate, int maxRecordsCount)
        where T : Entity
    {
        var totalRemoved = 0;
        var removedInBatch = 0;
        do
        {
            dbContextExecutor.Execute(dbContext =>
            {
                var query = queryFactory(dbContext.Session);
                // The count is taken again on each pass so that the excess reflects rows deleted
                // by earlier batches.
                var count = query.Count();
                if (count <= maxRecordsCount)
                {
                    // Zero is assigned here as well as returned, so the outer loop stops once the
                    // count is within the limit, including on the first pass.
                    removedInBatch = 0;
                    return;
                }

                // With 25,000 rows and a limit of 12,000, the excess is 13,000, so the first batch
                // takes 10,000. The next pass counts 15,000 and takes 3,000, and the third counts
                // 12,000 and stops, for a total of 13,000.
                var batchSize = Math.Min(count - maxRecordsCount, RemoveBatchSize);
                removedInBatch = RemoveEntities(dbContext.Session,
                    query.OrderBy(orderPredicate).Take(batchSize));
                logger.LogDebug("By max count removed {RemovedRows} rows in batch, {LeftRows} rows left to remove",
                    removedInBatch, count - maxRecordsCount - removedInBatch);
            });

            totalRemoved += removedInBatch;
        } while (removedInBatch > 0);

        return totalRemoved;
    }

    /// <inheritdoc />
    public int ClearEntity<T, TOrderKey>(Func<Session, IQueryable<T>> queryFactory,
        Expression<Func<T, bool>> timePredicate,
        Expression<Func<T, TOrderKey>> orderPredicate, int? maxRecordsCount) where T : Entity
    {
        // The time pass runs first, so the count limit applies only to the rows that survive it.
        var totalCount = RemoveByTimeInBatches(queryFactory, timePredicate);
        if (maxRecordsCount is null)
            return totalCount;

        totalCount += RemoveByCountInBatches(queryFactory, orderPredicate, maxRecordsCount.Value);
        return totalCount;
    }

    /// <inheritdoc />
    public int ClearEntityGrouped<T, TGroupKey, TOrderKey>(Func<Session, IQueryable<T>> queryFactory,
        Expression<Func<T, bool>> timePredicate, Expression<Func<T, TOrderKey>> orderPredicate,
        Expression<Func<T, TGroupKey>> groupPredicate,
        Func<IQueryable<T>, TGroupKey, IOrderedQueryable<T>> groupFilter, int? maxRecordsCount) where T : Entity
    {
        var totalCount = RemoveByTimeInBatches(queryFactory, timePredicate);
        if (maxRecordsCount is null)
            return totalCount;

        // получаем только ключи групп
        var groupKeys = dbContextExecutor.ExecuteRead(dbContext =>
            queryFactory(dbContext.Session).GroupBy(groupPredicate)
                .Where(group => group.Count() > maxRecordsCount.Value)
                .Select(group => group.Key)
                .Distinct()
                .ToArray());

        for (var i = 0; i < groupKeys.Length; i++)
        {
            var groupKey = groupKeys[i];

            logger.LogDebug("Removing rows for group with key '{GroupKey}'", groupKey);
            // groupFilter narrows the base query to one key's rows, so the per-batch count and
            // excess are computed within that group alone.
            totalCount += RemoveByCountInBatches(session => groupFilter(queryFactory(session), groupKey),
                orderPredicate, maxRecordsCount.Value);
        }

        return totalCount;
    }

    /// <summary>
    ///     Конструктор
    /// </summary>
    public CoreCleaner(IInScopeExecutor<IDatabaseContext> dbContextExecutor, ILogger<CoreCleaner> logger)
    {
        this.dbContextExecutor = dbContextExecutor;
        this.logger = logger;
    }
}
