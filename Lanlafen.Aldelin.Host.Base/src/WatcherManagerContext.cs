/*
 * Session-bound holder placed in a session's extensions by WatcherManager; OnInitialized passes an
 * entity to the initialize callback given at construction.
 */
using System;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Base;

public class WatcherManagerContext : SessionBound
{
    private readonly Action<Entity> onInitialize;

    internal WatcherManagerContext(Session session, Action<Entity> onInitialize) : base(session)
    {
        this.onInitialize = onInitialize;
    }

    public void OnInitialized(Entity entity)
    {
        onInitialize(entity);
    }
}
