/*
 * Caches threshold descriptor summaries (id, name, type, tolerant flag) by id. Each entry is
 * loaded from the repository on first request and kept until Invalidate removes it. A
 * ReaderWriterLockSlim lets concurrent readers share cached hits, while misses take the write
 * lock, check again and load.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DORSANEX.Core.DependencyInjection;


namespace Lanlafen.Aldelin.Host.DORSANEX;

public record ThresholdDescriptorCacheItem(long Id, string Name, ThresholdType Type, bool TolerantValue);

public class ThresholdDescriptorCache(
    IInScopeExecutor<IReadEntityRepository<ThresholdDescriptor>> thresholdDescriptorRepository)
{
    private readonly ReaderWriterLockSlim cacheLock = new();
    private readonly Dictionary<long, ThresholdDescriptorCacheItem> cache = new();

    public ThresholdDescriptorCacheItem Get(long thresholdDescriptorId)
    {
        cacheLock.EnterReadLock();
        try
        {
            if (cache.TryGetValue(thresholdDescriptorId, out var thresholdDescriptorType))
                return thresholdDescriptorType;
        }
        finally
        {
            cacheLock.ExitReadLock();
        }

        // Another thread may have loaded the id between releasing the read lock and getting this
        // one, so the lookup is repeated; the repository read runs under the write lock, blocking
        // all other Gets.
        cacheLock.EnterWriteLock();
        try
        {
            if (!cache.TryGetValue(thresholdDescriptorId, out var thresholdDescriptorType))
            {
                thresholdDescriptorType = GetThresholdDescriptorType(thresholdDescriptorId);
                // A missing descriptor yields null, which is returned but not cached, so each
                // later Get for that id queries again.
                if (thresholdDescriptorType != null)
                    cache.Add(thresholdDescriptorId, thresholdDescriptorType);
            }

            return thresholdDescriptorType;
        }
        finally
        {
            cacheLock.ExitWriteLock();
        }
    }

    /// <summary>
    /// Every descriptor, read through the cache: each one read from the repository stays cached.
    /// </summary>
    public ThresholdDescriptorCacheItem[] GetAll()
    {
        // Ids come from one query and each is then resolved through Get, so every uncached id
        // costs a query; ids deleted in between come back null and are filtered out.
        var ids = thresholdDescriptorRepository.ExecuteRead(repository => repository.Get()
            .Select(thresholdDescriptor => thresholdDescriptor.Id)
            .ToArray());
        return ids.Select(Get).Where(item => item != null).ToArray();
    }

    public void Invalidate(long thresholdDescriptorId)
    {
        cacheLock.EnterWriteLock();
        try
        {
            cache.Remove(thresholdDescriptorId);
        }
        finally
        {
            cacheLock.ExitWriteLock();
        }
    }

    private ThresholdDescriptorCacheItem GetThresholdDescriptorType(long thresholdDescriptorId)
    {
        // FirstOrDefault gives null when no descriptor has this id.
        return thresholdDescriptorRepository.ExecuteRead(repository => repository.Get()
            .Where(thresholdDescriptor => thresholdDescriptor.Id == thresholdDescriptorId)
            .Select(thresholdDescriptor =>
                new ThresholdDescriptorCacheItem(
                    thresholdDescriptor.Id,
                    thresholdDescriptor.Name,
                    thresholdDescriptor.Type,
                    thresholdDescriptor.TolerantValue
                ))
            // ReSharper disable once EntityFramework.NPlusOne.IncompleteDataQuery
            .FirstOrDefault());
    }
}
