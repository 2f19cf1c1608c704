/*
 * Caches, per driver identifier, the ids of the Equipment records that carry that driver, and
 * loads them through a scoped repository on a miss. Get first tries a shared read lock and takes
 * the write lock only when the key is absent. It checks again under the write lock, because
 * another thread may have filled the entry between the two locks. DriverToWorkCenterCacheWatcher
 * calls Invalidate when equipment is removed or its driver changes, so the next Get reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DORSANEX.Core.DependencyInjection;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.WorkCenterContext;

public class DriverToWorkCenterCache
{
  private readonly ReaderWriterLockSlim cacheLock = new ReaderWriterLockSlim();
  private readonly Dictionary<Guid, long[]> cache = new Dictionary<Guid, long[]>();
  private readonly IInScopeExecutor<IReadEntityRepository<Equipment>> workCenterRepositoryExecutor;

  public DriverToWorkCenterCache(IInScopeExecutor<IReadEntityRepository<Equipment>> workCenterRepositoryExecutor)
    => this.workCenterRepositoryExecutor = workCenterRepositoryExecutor;

  public long[] Get(Guid driverIdentifier)
  {
    cacheLock.EnterReadLock();

    try {
      if (cache.TryGetValue(driverIdentifier, out var workCenters)) {
        return workCenters;
      }
    }
    finally {
      cacheLock.ExitReadLock();
    }

    cacheLock.EnterWriteLock();

    try {
      if (!cache.TryGetValue(driverIdentifier, out var workCenters)) {
        workCenters = GetWorkCenters(driverIdentifier);

        // An empty result is returned but not stored, so a driver with no equipment is queried on
        // every call, and equipment added later shows up without an invalidation.
        if (workCenters.Length != 0) {
          cache.Add(driverIdentifier, workCenters);
        }
      }

      return workCenters;
    }
    finally {
      cacheLock.ExitWriteLock();
    }
  }

  public void Invalidate(Guid driverIdentifier)
  {
    cacheLock.EnterWriteLock();

    try {
      cache.Remove(driverIdentifier);
    }
    finally {
      cacheLock.ExitWriteLock();
    }
  }

  private long[] GetWorkCenters(Guid driverIdentifier)
    => workCenterRepositoryExecutor.ExecuteRead(repository =>
      repository.Get().Where(workCenter => workCenter.DriverIdentifier == driverIdentifier).Select(workCenter => workCenter.Id).ToArray());
}
