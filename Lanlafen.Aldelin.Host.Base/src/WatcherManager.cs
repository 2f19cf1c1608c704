/*
 * Routes ORM session events for entities to the watchers registered for their types. The
 * constructor hooks the domain's SessionOpen event; each opened session gets a
 * WatcherManagerContext in its extensions and has its system event handlers attached, and these
 * are detached when the session reports Disposing. Handlers look up the container for the entity's
 * exact underlying type and forward the event, doing nothing when no container exists.
 * Registration adds a watcher to the container of the given type and of every implementor or
 * descendant in the domain model, creating containers as needed. The manager's lock guards the
 * container dictionary; each container locks its own sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;

namespace Lanlafen.Aldelin.Host.Base;

internal class WatcherManager : IWatcherManager
{
    private readonly ReaderWriterLockSlim rwLock = new();

    /// <summary>
    /// Keyed by exact CLR type. Containers are created on first registration and stay in the
    /// dictionary after their last watcher is unregistered.
    /// </summary>
    private readonly Dictionary<Type, IWatcherContainer> containers = new();
    private readonly Domain domain;
    private readonly ILogger<IWatcherManager> logger;

    public WatcherManager(Domain domain, ILogger<IWatcherManager> logger)
    {
        this.domain = domain;
        this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
        // Only sessions opened after construction are hooked.
        domain.SessionOpen += DomainOnSessionOpen;
    }

    private void DomainOnSessionOpen(object sender, SessionEventArgs e)
    {
        var session = e.Session;
        // Initialization is not hooked as a system event here; it reaches OnEntityInitialize only
        // when the context's OnInitialized is called.
        session.Extensions.Set(new WatcherManagerContext(session, OnEntityInitialize));
        session.SystemEvents.EntityCreated += SystemEventsOnEntityCreated;
        session.SystemEvents.EntityFieldValueSetCompleted += SystemEventsOnEntityFieldValueSetCompleted;
        session.SystemEvents.EntityRemoving += SystemEventsOnEntityRemoving;
        session.SystemEvents.EntitySetItemAdding += SystemEventsOnEntitySetItemAdding;
        session.SystemEvents.EntitySetItemRemoving += SystemEventsOnEntitySetItemRemoving;
        session.SystemEvents.EntitySetClearing += SystemEventsOnEntitySetClearing;
        session.SystemEvents.Disposing += SystemEventsOnDisposing;
    }

    private void SystemEventsOnDisposing(object sender, EventArgs e)
    {
        // The cast throws if sender is not a SessionEventAccessor. Removing the same handlers
        // drops the session's references to this manager.
        var sessionEventAccessor = (SessionEventAccessor)sender;
        var session = sessionEventAccessor.Session;
        session.SystemEvents.EntityCreated -= SystemEventsOnEntityCreated;
        session.SystemEvents.EntityFieldValueSetCompleted -= SystemEventsOnEntityFieldValueSetCompleted;
        session.SystemEvents.EntityRemoving -= SystemEventsOnEntityRemoving;
        session.SystemEvents.EntitySetItemAdding -= SystemEventsOnEntitySetItemAdding;
        session.SystemEvents.EntitySetItemRemoving -= SystemEventsOnEntitySetItemRemoving;
        session.SystemEvents.EntitySetClearing -= SystemEventsOnEntitySetClearing;
        session.SystemEvents.Disposing -= SystemEventsOnDisposing;
    }

    private void SystemEventsOnEntitySetClearing(object sender, EntitySetEventArgs e)
    {
        // Events on entities already removed are dropped.
        if (e.Entity.IsRemoved)
        {
            return;
        }
        // GetContainer returns null when nothing is registered for the type, and the
        // null-conditional call then skips dispatch.
        GetContainer(e.Entity.TypeInfo.UnderlyingType)?.OnEntitySetClear(e.Entity, e.Field);
    }

    private void SystemEventsOnEntitySetItemRemoving(object sender, EntitySetItemEventArgs e)
    {
        if (e.Entity.IsRemoved)
        {
            return;
        }
        GetContainer(e.Entity.TypeInfo.UnderlyingType)?.OnEntitySetRemove(e.Entity, e.Field, e.EntitySet, e.Item);
    }

    private void SystemEventsOnEntitySetItemAdding(object sender, EntitySetItemEventArgs e)

    {
        if (e.Entity.IsRemoved)
        {
            return;
        }
        GetContainer(e.Entity.TypeInfo.UnderlyingType)?.OnEntitySetAdd(e.Entity, e.Field, e.EntitySet, e.Item);
    }

    private void OnEntityInitialize(Entity entity)
    {
        if (entity.IsRemoved)
        {
            return;
        }
        GetContainer(entity.TypeInfo.UnderlyingType)?.OnEntityInitialized(entity);
    }

    private void SystemEventsOnEntityCreated(object sender, EntityEventArgs e)
    {
        if (e.Entity.IsRemoved)
        {
            return;
        }
        GetContainer(e.Entity.TypeInfo.UnderlyingType)?.OnEntityCreated(e.Entity);
    }

    /// <summary>
    /// Removing is forwarded without the IsRemoved check the other handlers apply.
    /// </summary>
    private void SystemEventsOnEntityRemoving(object sender, EntityEventArgs e)
    {
        GetContainer(e.Entity.TypeInfo.UnderlyingType)?.OnEntityRemoving(e.Entity);
    }

    private IWatcherContainer GetContainer(Type entityType)
    {
        rwLock.EnterReadLock();
        try
        {
            containers.TryGetValue(entityType, out var container);
            return container;
        }
        finally
        {
            rwLock.ExitReadLock();
        }
    }

    private void SystemEventsOnEntityFieldValueSetCompleted(object sender, EntityFieldValueSetCompletedEventArgs e)
    {
        // A set that ended with an exception is not reported, so watchers only see completed
        // changes.
        if (e.Exception != null)
        {
            return;
        }
        if (e.Entity.IsRemoved)
        {
            return;
        }
        GetContainer(e.Entity.TypeInfo.UnderlyingType)?.OnEntityChanged(e.Entity, e.Field, e.OldValue, e.NewValue);
    }
    

    public void RegisterWatcher<TEntity>(IEntityWatcher<TEntity> watcher) where TEntity : IEntity
    {
        // Both generic overloads only supply typeof(TEntity) to the Type overload.
        RegisterWatcher(watcher, typeof(TEntity));
    }
    public void RegisterWatcher<TEntity>(IEntityWatcher watcher) where TEntity : IEntity
    {
        RegisterWatcher(watcher, typeof(TEntity));
    }

    public void RegisterWatcher(IEntityWatcher watcher)
    {
        // Entity types come from the watcher's generic interfaces that pass the IsAssignableFrom
        // test against IEntityWatcher<>; each yields its one type argument, and Single throws for
        // an interface with more. A type listed twice is harmless because containers store
        // watchers in sets.
        var types = watcher.GetType().GetInterfaces().Where(x => x.IsGenericType && x.GetGenericTypeDefinition()
            .IsAssignableFrom(typeof(IEntityWatcher<>))).Select(x=>x.GenericTypeArguments.Single()).ToArray();
        foreach (var entityType in types)
        {
            RegisterWatcher(watcher, entityType);
        }
    }

    public void RegisterWatcher(IEntityWatcher watcher, Type entityType)
    {
        // Both arguments are checked before any container is touched.
        if (entityType == null)
        {
            throw new ArgumentNullException(nameof(entityType));
        }
        if (watcher == null)
        {
            throw new ArgumentNullException(nameof(watcher));
        }
        rwLock.EnterWriteLock();
        try
        {
            // The whole type tree is updated under one write lock, so event handlers never see a
            // watcher on a base type but not yet on its descendants. Container locks are taken
            // inside this one, always in that order.
            RegisterWatcherWithDescendants(watcher, entityType);
        }
        finally
        {
            rwLock.ExitWriteLock();
        }
    }

    public void UnRegisterWatcher<TEntity>(IEntityWatcher<TEntity> watcher) where TEntity : IEntity
    {
        UnRegisterWatcher(watcher, typeof(TEntity));
    }

    public void UnRegisterWatcher<TEntity>(IEntityWatcher watcher) where TEntity : IEntity
    {
        UnRegisterWatcher(watcher, typeof(TEntity));
    }

    public void UnRegisterWatcher(IEntityWatcher watcher)
    {
        var types = watcher.GetType().GetInterfaces().Where(x => x.IsGenericType && x.GetGenericTypeDefinition()
            .IsAssignableFrom(typeof(IEntityWatcher<>))).Select(x=>x.GenericTypeArguments.Single()).ToArray();
        foreach (var entityType in types)
        {
            UnRegisterWatcher(watcher, entityType);
        }
    }

    public void UnRegisterWatcher(IEntityWatcher watcher, Type entityType)
    {
        if (entityType == null)
        {
            throw new ArgumentNullException(nameof(entityType));
        }
        if (watcher == null)
        {
            throw new ArgumentNullException(nameof(watcher));
        }
        rwLock.EnterWriteLock();
        try
        {
            // Mirrors registration over the same type tree.
            UnRegisterWatcherWithDescendants(watcher, entityType);
        }
        finally
        {
            rwLock.ExitWriteLock();
        }
    }

    private void UnRegisterWatcherWithDescendants(IEntityWatcher watcher, Type entityType)
    {
        InnerUnRegisterWatcher(watcher, entityType);
        if (entityType.IsInterface)
        {
            foreach (var type in domain.Model.Types[entityType].AllImplementors)
            {
                InnerUnRegisterWatcher(watcher, type.UnderlyingType);
            }
        }
        else
        {
            foreach (var type in domain.Model.Types[entityType].AllDescendants)
            {
                InnerUnRegisterWatcher(watcher, type.UnderlyingType);
            }
        }
    }

    /// <summary>
    /// Containers are keyed by exact type, so the watcher is added to each implementor or descendant too; events
    /// on a subtype then reach it. Types absent from the domain model throw on lookup.
    /// </summary>
    private void RegisterWatcherWithDescendants(IEntityWatcher watcher, Type entityType)
    {
        InnerRegisterWatcher(watcher, entityType);
        // Interfaces expand to AllImplementors and classes to AllDescendants; for a class Order
        // with subclass SpecialOrder, both the Order and SpecialOrder containers get the watcher.
        if (entityType.IsInterface)
        {
            foreach (var type in domain.Model.Types[entityType].AllImplementors)
            {
                InnerRegisterWatcher(watcher, type.UnderlyingType);
            }
        }
        else
        {
            foreach (var type in domain.Model.Types[entityType].AllDescendants)
            {
                InnerRegisterWatcher(watcher, type.UnderlyingType);
            }
        }
    }

    private void InnerRegisterWatcher(IEntityWatcher watcher, Type entityType)
    {
        if (!containers.TryGetValue(entityType, out var container))
        {
            // Containers are generic over the entity type, so one is built by reflection;
            // MakeGenericType throws if the type does not satisfy the IEntity constraint.
            container = (IWatcherContainer)Activator.CreateInstance(typeof(WatcherContainer<>).MakeGenericType(entityType))!;
            containers[entityType] = container;
        }
        container.AddWatcher(watcher);
        logger.LogDebug($"Watcher '{watcher}' have registered to type '{entityType}'");
    }

    private void InnerUnRegisterWatcher(IEntityWatcher watcher, Type entityType)
    {
        if (!containers.TryGetValue(entityType, out var container))
        {
            // Types that never had a watcher have no container, so unregistering from them does
            // nothing.
            return;
        }
        container.RemoveWatcher(watcher);
        logger.LogDebug($"Watcher '{watcher}' have unregistered to type '{entityType}'");
    }
}
