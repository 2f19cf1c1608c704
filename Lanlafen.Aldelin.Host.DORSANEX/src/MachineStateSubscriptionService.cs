/*
 * Polls machine state on behalf of SignalR clients. Each subscription gets a new id and its own
 * timer. On every tick the timer asks the server's channel manager for the driver's machine state
 * and pushes it to the subscribing connection. A subscription ends when a poll throws, when it is
 * unsubscribed by id, or when its connection unsubscribes all of its subscriptions.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Microsoft.AspNetCore.SignalR;
using Lanlafen.DORSANEX.DorsanexClient;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MachineStateSubscriptionService
    {
        private class MachineStateSubscription
        {
            public Guid Identifier { get; set; }
            public string ConnectionId { get; set; }
            public string ServerName { get; set; }
            public Guid DriverIdentifier { get; set; }
            /// <summary>
            /// Owned by the subscription; it is disposed whenever the subscription is removed.
            /// </summary>
            public Timer Timer { get; set; }
        }

        private readonly ConcurrentDictionary<Guid, MachineStateSubscription> machineStateSubscriptions =
            new ConcurrentDictionary<Guid, MachineStateSubscription>();

        private readonly IHubContext<DorsanexHub> hubContext;
        private readonly IDorsanexChannelManagerResolver dorsanexChannelManagerResolver;

        public Guid MachineStateSubscribe(string connectionId, string serverName, Guid driverIdentifier)
        {
            var subscriptionIdentifier = Guid.NewGuid();
            var subscription = new MachineStateSubscription()
            {
                Identifier = subscriptionIdentifier,
                ConnectionId = connectionId,
                ServerName = serverName,
                DriverIdentifier = driverIdentifier
            };
            machineStateSubscriptions.TryAdd(subscriptionIdentifier, subscription);

            // The subscription itself is the timer state, so the callback needs no lookup; the
            // first tick comes after 500 ms and later ones every 5000 ms.
            subscription.Timer = new Timer(OnMachineStateTimerTick, subscription, 500, 5000);

            return subscriptionIdentifier;
        }

        private void OnMachineStateTimerTick(object state)
        {
            var subscription = (MachineStateSubscription)state;

            try
            {
                // The channel manager is resolved by server name on every tick, so a server
                // swapped in later is picked up.
                var machineStateInfo = dorsanexChannelManagerResolver
                    .GetChannelManager(subscription.ServerName)
                    .GetMachineState(subscription.DriverIdentifier);

                // The payload repeats the server name and driver id so the client can tell which
                // subscription an update belongs to.
                DorsanexHub.InvokeFilterd(hubContext, "onMachineStateChanged", subscription.ConnectionId,
                     new { serverName = subscription.ServerName, driverIdentifier = subscription.DriverIdentifier, machineState = machineStateInfo });
            }
            catch (Exception)
            {
                // Any failure in resolving, reading or sending ends polling for good, and the
                // client is not told.
                subscription.Timer.Dispose();
                machineStateSubscriptions.TryRemove(subscription.Identifier, out var v);
            }
        }

        public void MachineStateUnsubscribe(string connectionId, string serverName, Guid subscriptionIdentifier)
        {
            // An unknown identifier does nothing.
            if (machineStateSubscriptions.TryGetValue(subscriptionIdentifier, out var subscription))
            {
                subscription.Timer.Dispose();
                machineStateSubscriptions.TryRemove(subscriptionIdentifier, out var v);
            }
        }

        public void MachineStateUnsubscribe(string connectionId)
        {
            // The matches are copied with ToArray before their timers are disposed and their
            // entries removed.
            foreach (var kv in machineStateSubscriptions
                .Where(p => p.Value.ConnectionId == connectionId).ToArray())
            {
                kv.Value.Timer.Dispose();
                machineStateSubscriptions.TryRemove(kv.Key, out var value);
            }
        }

        public MachineStateSubscriptionService(IHubContext<DorsanexHub> hubContext, IDorsanexChannelManagerResolver dorsanexChannelManagerResolver)
        {
            this.hubContext = hubContext;
            this.dorsanexChannelManagerResolver = dorsanexChannelManagerResolver;
        }
    }
}
