/*
 * Serializes writes to an entity service per key. Add, Update and Delete hold a monitor chosen
 * from a key that the subclass's Locker takes from the item, and run the operation through the
 * in-scope executor. Reads go straight to the injected service without locking. The lock objects
 * live in a static dictionary, so equal keys share one monitor across every Lock with the same
 * type arguments.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections.Concurrent;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Services;

namespace DORSANEX.Audit.Services;

public abstract class BaseThreadSafeEntityService<T> : IThreadSafeEntityService<T>, IEntityService<T>
    where T : IIdContainer
{
    private readonly IInScopeExecutor<IEntityService<T>> executor;
    private readonly IEntityService<T> entityService;

    public BaseThreadSafeEntityService(IInScopeExecutor<IEntityService<T>> executor, IEntityService<T> entityService)
    {
        this.executor = executor;
        this.entityService = entityService;
    }
    

    /// <summary>
    /// For example, BuildLock(x =&gt; x.Id) makes two updates of Id 5 wait for each other, while an
    /// update of Id 6 runs at once.
    /// </summary>
    protected ILock<T> BuildLock<TKey>(Func<T, TKey> keySelector)
    {
        return new Lock<T, TKey>(keySelector);
    }

    protected abstract ILock<T> Locker { get; }

    public T Add(T dto)
    {
        using (Locker.AcuireLock(dto))
        {
            return executor.ExecuteRead(service => service.Add(dto));
        }
    }

    public T Update(T dto)
    {
        using (Locker.AcuireLock(dto))
        {
            return executor.ExecuteRead(service => service.Update(dto));
        }
    }

    public void Delete(long id)
    {
        // Only an id is given, so the item is loaded first to compute the lock key from it.
        using (Locker.AcuireLock(entityService.Get(id)))
        {
            executor.Execute(service => service.Delete(id));
        }
    }

    public IQueryable<T> Get()
    {
        return entityService.Get();
    }

    public T Get(long id)
    {
        return entityService.Get(id);
    }

    public interface ILock<TEntity>
    {
        LockScope AcuireLock(TEntity entity);
    }

    /// <summary>
    /// The monitor is entered in the constructor and exited on Dispose. Monitor.Exit requires the
    /// entering thread, so the scope must be disposed on the thread that created it.
    /// </summary>
    public class LockScope : IDisposable
    {
        private readonly object locker;
        public LockScope(object locker)
        {
            this.locker = locker;
            Monitor.Enter(locker);
        }

        public void Dispose()
        {
            Monitor.Exit(locker);
        }
    }
    
    public class Lock<TEntity, TKey> : ILock<TEntity>
    {
        /// <summary>
        /// Entries are never removed, so one object per distinct key stays for the life of the
        /// process.
        /// </summary>
        public static ConcurrentDictionary<TKey, object> dict = new ConcurrentDictionary<TKey, object>();
        private readonly Func<TEntity, TKey> func;

        public Lock(Func<TEntity, TKey> func)
        {
            this.func = func;
        }

        public LockScope AcuireLock(TEntity entity)
        {
            var key = func(entity);
            // GetOrAdd may run the factory more than once in a race, but it returns only the one
            // stored object, so callers with equal keys lock the same monitor.
            var val = dict.GetOrAdd(key, (x) => new object());
            return new LockScope(val);
        }
    }
}
