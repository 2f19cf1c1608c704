/*
 * Tracks which connections use one shared subscription and under which ids; a single connection
 * may hold several ids. A connection's entry is removed as soon as its last id goes, so an empty
 * SubscriptionsByConnectionId means the group is unused, and the manager disposes it then. The
 * class has no locking of its own; the manager calls it under its semaphore.
 */
using System;
using System.Collections.Generic;

namespace DORSANEX.Core.Microservice.SignalR;

internal sealed class SignalRSubscriptionGroup<TClient> where TClient : class
{
    public SignalRSubscriptionGroup(string name, string subscriptionTypeName, IDisposable subscription)
    {
        Name = name;
        SubscriptionTypeName = subscriptionTypeName;
        Subscription = subscription;
    }

    public string Name { get; }
    public string SubscriptionTypeName { get; }
    public IDisposable Subscription { get; }
    public Dictionary<string, HashSet<Guid>> SubscriptionsByConnectionId { get; } = new();

    public Guid AddClient(string connectionId)
    {
        if (!SubscriptionsByConnectionId.TryGetValue(connectionId, out var subscriptionIds))
        {
            subscriptionIds = new HashSet<Guid>();
            SubscriptionsByConnectionId[connectionId] = subscriptionIds;
        }

        var subscriptionId = Guid.NewGuid();
        subscriptionIds.Add(subscriptionId);
        return subscriptionId;
    }

    public bool RemoveSubscription(string connectionId, Guid subscriptionId, out int subscriptionsLeft)
    {
        subscriptionsLeft = 0;
        if (!SubscriptionsByConnectionId.TryGetValue(connectionId, out var subscriptionIds))
        {
            return false;
        }

        // An unknown id returns false, but the remaining count is still set. For example, an
        // unknown id with 2 ids held gives false and 2, and the manager ignores that result.
        var removed = subscriptionIds.Remove(subscriptionId);
        subscriptionsLeft = subscriptionIds.Count;
        if (subscriptionsLeft == 0)
        {
            SubscriptionsByConnectionId.Remove(connectionId);
        }

        return removed;
    }

    public int RemoveConnection(string connectionId)
    {
        // Returns how many ids the connection held, or 0 if it was not in this group.
        if (!SubscriptionsByConnectionId.Remove(connectionId, out var subscriptionIds))
        {
            return 0;
        }
        return subscriptionIds.Count;
    }
}
