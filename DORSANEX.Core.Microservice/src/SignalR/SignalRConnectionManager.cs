/*
 * Shares one subscription object and one SignalR group among all connections that subscribe with
 * equal parameters, and hands each subscribe call its own Guid. Parameters are dictionary keys, so
 * "equal" means whatever Equals and GetHashCode the concrete parameter type provides. Every public
 * method holds a single semaphore across its awaits, so changes to the group table run one at a
 * time, and each ends by pushing group and subscription counts to metrics. A subscription is
 * disposed once its group has no connections left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;

namespace DORSANEX.Core.Microservice.SignalR;

public class SignalRConnectionManager<TClient> : ISignalRConnectionManager<TClient>
    where TClient : class
{
    private const string UnknownSubscriptionTypeName = "Unknown";
    private readonly Dictionary<SignalRSubscriptionParams, SignalRSubscriptionGroup<TClient>> groups = new();
    /// <summary>
    /// Every type name ever seen is kept, so a type whose last group was removed is reported as 0
    /// instead of keeping its last gauge value.
    /// </summary>
    private readonly HashSet<string> knownSubscriptionTypes = new();
    /// <summary>
    /// SemaphoreSlim is used instead of lock because the critical sections await group-manager
    /// calls.
    /// </summary>
    private readonly SemaphoreSlim semaphore = new(1, 1);
    private readonly IServiceProvider serviceProvider;
    private readonly ISignalRSubscriptionsMetrics metrics;

    public SignalRConnectionManager(IServiceProvider serviceProvider, ISignalRSubscriptionsMetrics metrics)
    {
        this.serviceProvider = serviceProvider;
        this.metrics = metrics;
    }

    public async Task<Guid> RegisterSubscriptionAsync<TParams, TSubscription>(TParams subscriptionParams, string connectionId, IGroupManager groupManager, IHubCallerClients<TClient> clients)
        where TParams : SignalRSubscriptionParams
        where TSubscription : SignalRSubscription<TClient, TParams>
    {
        var subscriptionTypeName = GetSubscriptionTypeName<TSubscription>();
        await semaphore.WaitAsync().ConfigureAwait(false);
        try
        {
            // For equal params the existing subscription is reused and only the connection and a
            // new id are added. The same connection subscribing twice gets two ids in one group.
            if (groups.TryGetValue(subscriptionParams, out var existingGroup))
            {
                await groupManager.AddToGroupAsync(connectionId, existingGroup.Name).ConfigureAwait(false);
                knownSubscriptionTypes.Add(subscriptionTypeName);
                return existingGroup.AddClient(connectionId);
            }

            // The random Guid keeps two different parameter values of the same type from sharing a
            // group name.
            var groupName = $"{subscriptionParams.GetType().Name}_{Guid.NewGuid()}";
            await groupManager.AddToGroupAsync(connectionId, groupName).ConfigureAwait(false);

            SignalRSubscription<TClient, TParams>? subscription = null;
            try
            {
                // The client addresses the whole group and is wrapped so each push counts as a
                // sent or failed notification.
                TClient client = SignalRClientMetricsProxy<TClient>.CreateProxy(clients.Group(groupName), subscriptionTypeName, metrics);
                // ActivatorUtilities passes the client and params explicitly and resolves any
                // other constructor arguments from the service provider.
                subscription = ActivatorUtilities.CreateInstance<TSubscription>(serviceProvider, client, subscriptionParams);

                var group = new SignalRSubscriptionGroup<TClient>(groupName, subscriptionTypeName, subscription);
                // The group is stored before Subscribe runs, so a throwing Subscribe is undone by
                // the catch below.
                groups.Add(subscriptionParams, group);
                var subscriptionId = group.AddClient(connectionId);
                subscription.Subscribe();
                knownSubscriptionTypes.Add(subscriptionTypeName);
                return subscriptionId;
            }
            catch
            {
                // Rollback removes the table entry (a no-op if it was never added), disposes the
                // subscription if one was built, takes the connection out of the SignalR group,
                // and rethrows.
                groups.Remove(subscriptionParams);
                if (subscription != null)
                {
                    subscription.Dispose();
                }
                await groupManager.RemoveFromGroupAsync(connectionId, groupName).ConfigureAwait(false);
                throw;
            }
        }
        finally
        {
            // Runs on success and on failure, so gauges always match the table after each call.
            UpdateGroupAndSubscriptionMetrics();
            semaphore.Release();
        }
    }

    public async Task UnregisterSubscriptionAsync(string connectionId, Guid subscriptionId, IGroupManager groupManager)
    {
        var removedSubscriptionTypeName = UnknownSubscriptionTypeName;
        await semaphore.WaitAsync().ConfigureAwait(false);
        try
        {
            var removed = false;
            // The search is linear over all groups. The loop stops at the first match because each
            // id comes from a new Guid in AddClient.
            foreach (var group in groups.Values)
            {
                if (group.RemoveSubscription(connectionId, subscriptionId, out var subscriptionCount))
                {
                    removed = true;
                    removedSubscriptionTypeName = group.SubscriptionTypeName;
                    // The connection leaves the SignalR group only when its last id in that group
                    // goes. For example, with two ids, removing one leaves a count of 1 and it
                    // keeps receiving messages.
                    if (subscriptionCount == 0)
                    {
                        await groupManager.RemoveFromGroupAsync(connectionId, group.Name).ConfigureAwait(false);
                    }
                    break;
                }
            }

            if (removed)
            {
                metrics.UnsubscribeSucceeded(removedSubscriptionTypeName);
            }
            else
            {
                metrics.UnsubscribeNotFound();
            }

            // A group that lost its last connection is disposed here.
            RemoveEmptyGroups();
        }
        catch
        {
            // If the failure comes before a match, the type is reported as "Unknown".
            metrics.UnsubscribeFailed(removedSubscriptionTypeName);
            throw;
        }
        finally
        {
            UpdateGroupAndSubscriptionMetrics();
            semaphore.Release();
        }
    }

    public async Task UnregisterClientAsync(string connectionId, IGroupManager groupManager)
    {
        await semaphore.WaitAsync().ConfigureAwait(false);
        try
        {
            foreach (var group in groups.Values)
            {
                var subscriptionCount = group.RemoveConnection(connectionId);
                // A count above zero means the connection was in this group, so only then is it
                // taken out of the SignalR group.
                if (subscriptionCount > 0)
                {
                    await groupManager.RemoveFromGroupAsync(connectionId, group.Name).ConfigureAwait(false);
                }
            }

            RemoveEmptyGroups();
        }
        finally
        {
            UpdateGroupAndSubscriptionMetrics();
            semaphore.Release();
        }
    }

    private void RemoveEmptyGroups()
    {
        // Keys are copied to an array first because the dictionary cannot be changed while it is
        // being enumerated.
        var removedGroupParams = groups.Where(item => item.Value.SubscriptionsByConnectionId.Count == 0)
            .Select(item => item.Key)
            .ToArray();
        foreach (var groupParams in removedGroupParams)
        {
            groups[groupParams].Subscription.Dispose();
            groups.Remove(groupParams);
        }
    }

    /// <summary>
    /// Example: type A groups holding 2 and 1 ids and one type B group holding 3 report 2 groups, 6
    /// subscriptions, A=3 and B=3. Once the B group is gone, B is reported as 0 because it stays in
    /// knownSubscriptionTypes.
    /// </summary>
    private void UpdateGroupAndSubscriptionMetrics()
    {
        metrics.SetActiveGroups(groups.Count);
        var totalSubscriptions = 0L;
        var subscriptionsByType = new Dictionary<string, long>(StringComparer.Ordinal);
        foreach (var group in groups.Values)
        {
            var groupSubscriptions = group.SubscriptionsByConnectionId.Values.Sum(ids => ids.Count);
            totalSubscriptions += groupSubscriptions;
            subscriptionsByType.TryGetValue(group.SubscriptionTypeName, out var currentForType);
            subscriptionsByType[group.SubscriptionTypeName] = currentForType + groupSubscriptions;
        }
        metrics.SetActiveSubscriptions(totalSubscriptions);
        foreach (var subscriptionTypeName in subscriptionsByType.Keys)
        {
            knownSubscriptionTypes.Add(subscriptionTypeName);
        }
        foreach (var subscriptionTypeName in knownSubscriptionTypes)
        {
            subscriptionsByType.TryGetValue(subscriptionTypeName, out var subscriptionsForType);
            metrics.SetActiveSubscriptions(subscriptionTypeName, subscriptionsForType);
        }
    }

    private static string GetSubscriptionTypeName<TSubscription>()
    {
        var subscriptionTypeName = typeof(TSubscription).Name;
        // A name that is empty or whitespace falls back to "Unknown", so metric labels are never
        // blank.
        return string.IsNullOrWhiteSpace(subscriptionTypeName) ? UnknownSubscriptionTypeName : subscriptionTypeName;
    }
}
