/*
 * Holds the watchers registered for one entity type T, split into five sets by the callback
 * interfaces each watcher implements, and forwards entity events to them. AddWatcher and
 * RemoveWatcher change the sets under the write lock. Each event method takes a snapshot of one
 * set under the read lock and calls the watchers after releasing it, so a callback can add or
 * remove watchers without deadlocking or changing a set being enumerated. Callers must pass
 * entities of type T, since each is cast to T before dispatch.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;

namespace Lanlafen.Aldelin.Host.Base;

internal class WatcherContainer<T> : IWatcherContainer where T : IEntity
{
    /// <summary>
    /// One lock guards all five sets.
    /// </summary>
    private readonly ReaderWriterLockSlim rwLock = new();

    /// <summary>
    /// Sets ignore a second add of the same watcher, so a single removal fully detaches it.
    /// </summary>
    private readonly HashSet<ICreateWatcher<T>> createdWatchers = new();
    private readonly HashSet<IInitializeWatcher<T>> initializedWatchers = new();
    private readonly HashSet<IPropertyChangeWatcher<T>> propertyChangedWatchers = new();
    private readonly HashSet<IPropertySetChangeWatcher<T>> propertySetChangedWatchers = new();
    private readonly HashSet<IRemovingWatcher<T>> removeWatchers = new();

    public void AddWatcher(IEntityWatcher entityWatcher)
    {
        rwLock.EnterWriteLock();
        try
        {
            // A watcher is added to every set whose interface it implements; one that implements
            // none is accepted and changes nothing.
            if (entityWatcher is ICreateWatcher<T> cw)
            {
                createdWatchers.Add(cw);
            }

            if (entityWatcher is IInitializeWatcher<T> iw)
            {
                initializedWatchers.Add(iw);
            }

            if (entityWatcher is IPropertyChangeWatcher<T> pc)
            {
                propertyChangedWatchers.Add(pc);
            }

            if (entityWatcher is IPropertySetChangeWatcher<T> psc)
            {
                propertySetChangedWatchers.Add(psc);
            }

            if (entityWatcher is IRemovingWatcher<T> rw)
            {
                removeWatchers.Add(rw);
            }
        }
        finally
        {
            rwLock.ExitWriteLock();
        }
    }

    public void RemoveWatcher(IEntityWatcher entityWatcher)
    {
        rwLock.EnterWriteLock();
        try
        {
            if (entityWatcher is ICreateWatcher<T> cw)
            {
                createdWatchers.Remove(cw);
            }

            if (entityWatcher is IInitializeWatcher<T> iw)
            {
                initializedWatchers.Remove(iw);
            }

            if (entityWatcher is IPropertyChangeWatcher<T> pc)
            {
                propertyChangedWatchers.Remove(pc);
            }

            if (entityWatcher is IPropertySetChangeWatcher<T> psc)
            {
                propertySetChangedWatchers.Remove(psc);
            }

            if (entityWatcher is IRemovingWatcher<T> rw)
            {
                removeWatchers.Remove(rw);
            }
        }
        finally
        {
            rwLock.ExitWriteLock();
        }
    }

    /// <summary>
    /// Returns a copy, so watchers added or removed after the copy is taken do not affect the
    /// dispatch in progress.
    /// </summary>
    private TWatcher[] GetWatchers<TWatcher>(HashSet<TWatcher> watchers)
    {
        rwLock.EnterReadLock();
        try
        {
            return watchers.ToArray();
        }
        finally
        {
            rwLock.ExitReadLock();
        }
    }
    
    
    public void OnEntityCreated(IEntity entity)
    {
        var cws = GetWatchers(createdWatchers);
        foreach (var iw in cws)
        {
            // The cast throws InvalidCastException for an entity that is not a T. An exception
            // from one watcher ends the loop, so the watchers after it are not called.
            iw.OnEntityCreate((T)(object)entity);
        }
    }

    public void OnEntityInitialized(IEntity entity)
    {
        var iws = GetWatchers(initializedWatchers);
        foreach (var iw in iws)
        {
            iw.OnEntityInitialized((T)(object)entity);
        }
    }

    public void OnEntityChanged(IEntity entity, FieldInfo fieldInfo, object? oldValue, object? newValue)
    {
        var pcs = GetWatchers(propertyChangedWatchers);
        foreach (var iw in pcs)
        {
            iw.OnEntityPropertyChanged((T)(object)entity, fieldInfo, oldValue, newValue);
        }
    }


    public void OnEntitySetAdd(IEntity entity, FieldInfo fieldInfo, EntitySetBase entitySetBase, Entity item)
    {
        // Set add, remove and clear notifications all go to the same propertySetChangedWatchers
        // set.
        var psc = GetWatchers(propertySetChangedWatchers);
        foreach (var iw in psc)
        {
            iw.OnEntityPropertySetAdd((T)(object)entity, fieldInfo, entitySetBase, item);
        }
    }

    public void OnEntitySetRemove(IEntity entity, FieldInfo fieldInfo, EntitySetBase entitySetBase, Entity item)
    {
        var psc = GetWatchers(propertySetChangedWatchers);
        foreach (var iw in psc)
        {
            iw.OnEntityPropertySetRemove((T)(object)entity, fieldInfo, entitySetBase, item);
        }
    }

    public void OnEntitySetClear(IEntity entity, FieldInfo fieldInfo)
    {
        var psc = GetWatchers(propertySetChangedWatchers);
        foreach (var iw in psc)
        {
            iw.OnEntityPropertySetClear((T)(object)entity, fieldInfo);
        }
    }

    public void OnEntityRemoving(IEntity entity)
    {
        var rws = GetWatchers(removeWatchers);
        foreach (var iw in rws)
        {
            iw.OnEntityRemoving((T)(object)entity);
        }
    }
}
