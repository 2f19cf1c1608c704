/*
 * Keeps one SignalR group per distinct set of subscription parameters. Connections that ask for
 * equal parameters share a single subscription object, which sends its notifications to the whole
 * group. Registering, unregistering by id and unregistering a connection all run under a one-slot
 * semaphore, because they await SignalR group calls while changing the shared dictionary. Both
 * unregister paths drop groups that have no connections and dispose their subscription. Every path
 * then refreshes the counters for active groups, total subscriptions and subscriptions per type.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Core;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SignalRConnectionManager : ISignalRConnectionManager
    {
        #region Data

        private const string unknownSubscriptionTypeName = "Unknown";
        private readonly IServiceProvider serviceProvider;
        /// <summary>
        /// Keys compare using the equality of the params type, so two params objects that compare
        /// equal land in the same group.
        /// </summary>
        private readonly Dictionary<SignalRSubscriptionParams, SignalRSubscriptionGroup> groups =
            new Dictionary<SignalRSubscriptionParams, SignalRSubscriptionGroup>();
        /// <summary>
        /// Holds every type name seen so far. Keeping them lets their per-type counters be reset to
        /// zero once their last group is gone.
        /// </summary>
        private readonly HashSet<string> knownSubscriptionTypes = new HashSet<string>();
        /// <summary>
        /// Both the initial and maximum counts are 1, so it acts as an async lock around code that
        /// awaits.
        /// </summary>
        private readonly System.Threading.SemaphoreSlim semaphore = new System.Threading.SemaphoreSlim(1, 1);

        #endregion
        
        private SignalRSubscription<T> CreateSubscription<T, S> (ISignalRClient client, T subscriptionParams)
            where T : SignalRSubscriptionParams
            where S : SignalRSubscription<T>
        {
            // ActivatorUtilities takes the client and params from the given arguments and resolves
            // any remaining constructor parameters from the service provider.
            return ActivatorUtilities.CreateInstance<S>(serviceProvider, client, subscriptionParams);
        }

        #region Register/UnRegister subscriptions

        public async Task<Guid> RegisterSubscriptionAsync<T, TSub>(T subscriptionParams, string connectionId,
            IGroupManager groupManager, IHubCallerClients<ISignalRClient> clients)
            where T : SignalRSubscriptionParams
            where TSub : SignalRSubscription<T>
        {
            string subscriptionTypeName = GetSubscriptionTypeName<TSub>();
            await semaphore.WaitAsync();
            Guid subscriptionId;
            try {
                if (groups.ContainsKey(subscriptionParams))
                {
                    var group = groups[subscriptionParams];
                    await groupManager.AddToGroupAsync(connectionId, group.Name);
                    subscriptionId = group.AddClient(connectionId);
                }
                else
                {
                    // Group names take the form "<params type name>_<new Guid>", so they are
                    // unique even when params share a type.
                    var groupName = $"{subscriptionParams.GetType().Name}_{Guid.NewGuid()}";

                    await groupManager.AddToGroupAsync(connectionId, groupName);
                    // The subscription reaches the whole SignalR group through a metrics proxy, so
                    // each notification counts once per group under this type name.
                    var client = SignalRClientMetricsProxy.Create(
                        clients.Group(groupName),
                        subscriptionTypeName);

                    var subscription = this.CreateSubscription<T, TSub>(client, subscriptionParams);
                    var newGroup = new SignalRSubscriptionGroup(groupName, subscriptionTypeName, subscription, subscriptionParams);
                    // The group is stored and its first client added before Subscribe runs.
                    groups[subscriptionParams] = newGroup;
                    subscriptionId = newGroup.AddClient(connectionId);

                    (subscription).Subscribe();
                }

                knownSubscriptionTypes.Add(subscriptionTypeName);
                return subscriptionId;
            }
            finally
            {
                // Counters are refreshed even when a group call throws. Calling Release in the
                // same finally block keeps the semaphore from staying taken.
                UpdateGroupAndSubscriptionCounters();
                semaphore.Release();
            }
        }

        public async Task UnregisterSubscriptionAsync(string connectionId, Guid subscriptionId, IGroupManager groupManager)
        {
            // Stays "Unknown" until a group claims the id, so an error before that point is
            // counted under "Unknown".
            string removedSubscriptionTypeName = unknownSubscriptionTypeName;
            await semaphore.WaitAsync();
            try
            {
                bool isRemoved = false;
                
                foreach (var group in groups.Values)
                {
                    // The scan stops at the first group that owns the id. When the reported count
                    // is zero, the connection is also removed from that SignalR group.
                    if (group.RemoveSubscription(connectionId, subscriptionId, out int subscriptionCount))
                    {
                        isRemoved = true;
                        removedSubscriptionTypeName = group.SubscriptionTypeName;

                        if (subscriptionCount == 0)
                        {
                            await groupManager.RemoveFromGroupAsync(connectionId, group.Name);
                        }
                        break;
                    }
                }

                if (isRemoved)
                {
                    SignalRSubscriptionsPerformanceCounters.UnsubscribeSuccessTotal?.Increment();
                    SignalRSubscriptionsPerformanceCounters.IncrementTypeUnsubscribeSuccess(removedSubscriptionTypeName);
                }
                else
                {
                    SignalRSubscriptionsPerformanceCounters.UnsubscribeNotFoundTotal?.Increment();
                    // A miss is counted under "Unknown" because no group supplied a type name.
                    SignalRSubscriptionsPerformanceCounters.IncrementTypeUnsubscribeNotFound(unknownSubscriptionTypeName);
                }
                // Runs in both cases, so a group emptied by this removal has its subscription
                // disposed immediately.
                RemoveEmptyGroups();
            }
            catch
            {
                SignalRSubscriptionsPerformanceCounters.UnsubscribeErrorTotal?.Increment();
                SignalRSubscriptionsPerformanceCounters.IncrementTypeUnsubscribeError(removedSubscriptionTypeName);
                throw;
            }
            finally
            {
                UpdateGroupAndSubscriptionCounters();
                semaphore.Release();
            }
        }

        public async Task UnregisterClientAsync(string connectionId, IGroupManager groupManager)
        {
            await semaphore.WaitAsync();
            try{
                // The connection is removed from the SignalR group of every tracked group, whether
                // or not it ever joined that group.
                foreach (var group in groups)
                {
                    group.Value.RemoveConnection(connectionId);
                    await groupManager.RemoveFromGroupAsync(connectionId, group.Value.Name);
                }
                RemoveEmptyGroups();
            }
            finally
            {
                UpdateGroupAndSubscriptionCounters();
                semaphore.Release();
            }
        }

        private void RemoveEmptyGroups()
        {
            // The keys are copied into an array first because a Dictionary cannot be changed while
            // it is being enumerated. Each subscription is disposed before its entry is removed.
            groups
                .Where(x => x.Value.SubscriptionsByConnectionId.Count == 0)
                .Select(x => x.Key)
                .ToArray()
                .ForEach(x =>
                {
                    groups[x].Subscription.Dispose();
                    groups.Remove(x);
                });
        }

        #endregion

        /// <summary>
        /// Returns the current groups as a new array.
        /// </summary>
        public SignalRSubscriptionGroup[] GetSubscriptionGroups()
        {
            return groups.Values.ToArray();
        }

        /// <summary>
        /// Example: type A has two groups holding 3 and 1 subscriptions, so A's counter is set to
        /// 4. After both groups are removed, A is missing from the tally, TryGetValue yields 0, and
        /// A's counter is set to 0 instead of staying at 4.
        /// </summary>
        private void UpdateGroupAndSubscriptionCounters()
        {
            if (SignalRSubscriptionsPerformanceCounters.ActiveGroups != null)
            {
                SignalRSubscriptionsPerformanceCounters.ActiveGroups.RawValue = groups.Count;
            }

            long totalSubscriptions = 0;
            var subscriptionCountByType = new Dictionary<string, long>(StringComparer.Ordinal);
            foreach (var group in groups.Values)
            {
                int groupSubscriptions = group.SubscriptionsByConnectionId.Values
                    .Sum(ids => ids.Count);
                totalSubscriptions += groupSubscriptions;
                
                if (!subscriptionCountByType.ContainsKey(group.SubscriptionTypeName))
                {
                    subscriptionCountByType[group.SubscriptionTypeName] = 0;
                }
                subscriptionCountByType[group.SubscriptionTypeName] += groupSubscriptions;
            }

            if (SignalRSubscriptionsPerformanceCounters.ActiveSubscriptions != null)
            {
                SignalRSubscriptionsPerformanceCounters.ActiveSubscriptions.RawValue = totalSubscriptions;
            }

            foreach (string knownSubscriptionType in subscriptionCountByType.Keys)
            {
                knownSubscriptionTypes.Add(knownSubscriptionType);
            }

            foreach (string subscriptionType in knownSubscriptionTypes)
            {
                subscriptionCountByType.TryGetValue(subscriptionType, out long subscriptionCount);
                SignalRSubscriptionsPerformanceCounters.SetTypeActiveSubscriptions(subscriptionType, subscriptionCount);
            }
        }

        private static string GetSubscriptionTypeName<TSub>()
        {
            string subscriptionTypeName = typeof(TSub).Name;
            // Falls back to "Unknown" when the type name is blank.
            return string.IsNullOrWhiteSpace(subscriptionTypeName)
                ? unknownSubscriptionTypeName
                : subscriptionTypeName;
        }

        #region Contructors
        /// <summary>
        /// The provider is used only when building subscriptions.
        /// </summary>
        public SignalRConnectionManager(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        #endregion
    }
}
