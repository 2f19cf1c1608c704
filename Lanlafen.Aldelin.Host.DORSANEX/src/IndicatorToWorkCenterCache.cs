/*
 * Lazily maps indicator ids to the work center data of their owning equipment and loads a missing
 * entry from the repository on first request. Access is guarded by a ReaderWriterLockSlim: cache
 * hits take the shared read lock, while loading and invalidation take the exclusive write lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DORSANEX.Core.DependencyInjection;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Snapshot of the equipment fields needed for real-time validation, keyed in the cache by
/// indicator id.
/// </summary>
public record WorkCenterItem(
    long WorkCenterId,
    Guid DriverIdentifier,
    int MainChannel,
    bool EnableValidation,
    RealTimeValidationDetermineNcStrategy DetermineNcStrategy);

public class IndicatorToWorkCenterCache
{
    private readonly ReaderWriterLockSlim cacheLock = new();

    /// <summary>
    /// [indicatorId <see cref="WorkCenterItem"/>]
    /// </summary>
    private readonly Dictionary<long, WorkCenterItem> cache = new();

    private readonly IInScopeExecutor<IReadEntityRepository<Indicator>> indicatorRepositoryExecutor;

    public IndicatorToWorkCenterCache(
        IInScopeExecutor<IReadEntityRepository<Indicator>> indicatorRepositoryExecutor)
    {
        this.indicatorRepositoryExecutor = indicatorRepositoryExecutor;
    }

    public WorkCenterItem Get(long indicatorId)
    {
        cacheLock.EnterReadLock();
        try
        {
            // Fast path: a hit is returned while holding only the read lock.
            if (cache.TryGetValue(indicatorId, out var data))
            {
                return data;
            }
        }
        finally
        {
            cacheLock.ExitReadLock();
        }

        // The read lock is released before this point, because ReaderWriterLockSlim does not allow
        // upgrading a read lock by default.
        cacheLock.EnterWriteLock();
        try
        {
            // Checked again because another thread may have added the entry between the two locks.
            if (!cache.TryGetValue(indicatorId, out var item))
            {
                item = GetWorkCenterItem(indicatorId);
                // A null result, meaning no indicator or owner was found, is not stored, so the
                // next call queries again; callers can receive null.
                if (item != null)
                {
                    cache.Add(indicatorId, item);
                }
            }

            return item;
        }
        finally
        {
            cacheLock.ExitWriteLock();
        }
    }

    public void Invalidate(long indicatorId)
    {
        cacheLock.EnterWriteLock();
        try
        {
            cache.Remove(indicatorId);
        }
        finally
        {
            cacheLock.ExitWriteLock();
        }
    }

    public void InvalidateByWorkCenter(long workCenterId)
    {
        cacheLock.EnterWriteLock();
        try
        {
            // Matching keys are copied to an array first, because removing from a Dictionary while
            // enumerating it throws.
            var workCenterIndicatorIds = cache
                .Where(kvp => kvp.Value.WorkCenterId == workCenterId)
                .Select(kvp => kvp.Key)
                .ToArray();

            foreach (var indicatorId in workCenterIndicatorIds)
            {
                cache.Remove(indicatorId);
            }
        }
        finally
        {
            cacheLock.ExitWriteLock();
        }
    }

    /// <summary>
    /// Runs a scoped repository query and returns null when no indicator has this id.
    /// </summary>
    private WorkCenterItem GetWorkCenterItem(long indicatorId)
        => indicatorRepositoryExecutor.ExecuteRead(
            repository => repository.Get()
                .Where(indicator => indicator.Id == indicatorId)
                .Select(indicator => indicator.Owner as Equipment)
                .Select(workCenter => new WorkCenterItem(
                    workCenter.Id,
                    workCenter.DriverIdentifier,
                    workCenter.MainChannel,
                    workCenter.EnableRealTimeValidation,
                    workCenter.RealTimeValidationDetermineNcStrategy))
                .FirstOrDefault());
}
