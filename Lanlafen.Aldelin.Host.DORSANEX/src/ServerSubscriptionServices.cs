/*
 * Tracks per-connection data subscriptions on servers and forwards each data change to the SignalR
 * connection that made it. The generic base maps each subscription id to its connection and server
 * name, guarded by a reader-writer lock. Subclasses supply the server calls to subscribe and
 * unsubscribe and the client method name, and they hook the base change handler to a server
 * manager event. A change whose id is not in the map triggers an unsubscribe on the manager that
 * raised it. The concrete services cover snapshot data and state data.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.DorsanexClient;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// For storing data about subscriptions
    /// </summary>
    /// <param name="SubscriptionIdentifier">Subscription id</param>
    /// <param name="connectionId">DORSANEXHostHub context connection id</param>
    /// <param name="serverName">Driver server name</param>
    public class SubscriptionCompactInfo
    {
        public Guid SubscriptionIdentifier { get; set; }
        public string ConnectionId { get; set; }
        public string ServerName { get; set; }

        public SubscriptionCompactInfo(Guid subscriptionIdentifier, string connectionId, string serverName)
        {
            SubscriptionIdentifier = subscriptionIdentifier;
            ConnectionId = connectionId;
            ServerName = serverName;
        }
    }

    /// <summary>
    /// Server subcription service
    /// </summary>
    /// <typeparam name="T">Type of subscription message</typeparam>
    public abstract class ServerSubscriptionServiceBase<T> where T : BaseClientSubscriptionData
    {
        private readonly IHubContext<DorsanexHub> hubContext;
        /// <summary>
        /// Only channel manager lookups by server name are made through this field.
        /// </summary>
        private readonly IDorsanexChannelManagerResolver serverManager;

        /// <summary>
        /// A plain Dictionary, so every read and write of it goes through sync.
        /// </summary>
        private readonly Dictionary<Guid, SubscriptionCompactInfo> subscriptions =
            new Dictionary<Guid, SubscriptionCompactInfo>();

        /// <summary>
        /// Change notifications take the read lock so they can run concurrently, while subscribe
        /// and remove take the write lock.
        /// </summary>
        private readonly ReaderWriterLockSlim sync = new ReaderWriterLockSlim();
        private readonly ILogger logger;

        /// <summary>
        /// Name of the client method that each data change is sent to.
        /// </summary>
        protected abstract string SignalMethod { get; }

        /// <summary>
        /// Makes the server-side subscription; the id in the returned data becomes the key in the
        /// map.
        /// </summary>
        protected abstract T Subscribe(IDorsanexChannelManager channelManager, Guid driverIdentifier, Guid itemIdentifier, TimeSpan minRefreshTime, TimeSpan maxRefreshTime);

        protected abstract void Unsubscribe(IDorsanexChannelManager channelManager, Guid subscriptionIdentifier);

        /// <summary>
        /// Used when a change arrives for an unknown id, acting on the manager that raised the
        /// change rather than on one resolved by name.
        /// </summary>
        protected abstract void Unsubscribe(DorsanexChannelManagerBase channelManager, Guid subscriptionIdentifier);

        public T Subscribe(string connectionId, string serverName, Guid driverIdentifier, Guid itemIdentifier, TimeSpan minRefreshTime, TimeSpan maxRefreshTime)
        {
            // The manager is resolved before locking, so a failed lookup throws without touching
            // the map.
            var channelManager = serverManager.GetChannelManager(serverName);

            sync.EnterWriteLock();
            try
            {
                // The server call runs under the write lock, so a change for the new id raised on
                // another thread waits for the lock until the id is recorded, instead of being
                // treated as unknown.
                var result = Subscribe(channelManager, driverIdentifier, itemIdentifier, minRefreshTime, maxRefreshTime);

                // Add throws if the server returns an id that is already mapped.
                subscriptions.Add(result.SubscriptionIdentifier,
                    new SubscriptionCompactInfo(result.SubscriptionIdentifier, connectionId, serverName));
                return result;
            }
            finally
            {
                sync.ExitWriteLock();
            }
        }

        /// <summary>
        /// Removal happens under the write lock, so at most one caller gets the entry back; an
        /// unknown id gives null.
        /// </summary>
        private SubscriptionCompactInfo RemoveSubscriptions(Guid subscriptionIdentifier)
        {
            sync.EnterWriteLock();
            try
            {
                if (subscriptions.TryGetValue(subscriptionIdentifier, out var subscriptionCompactInfo))
                {
                    subscriptions.Remove(subscriptionIdentifier);
                    return subscriptionCompactInfo;
                }
                return null;
            }
            finally
            {
                sync.ExitWriteLock();
            }
        }

        /// <summary>
        /// Отменяет подписку
        /// </summary>
        /// <param name="subscriptionIdentifier">Id подписки</param>
        public void Unsubscribe(Guid subscriptionIdentifier)
        {
            // The local entry is removed first, so a change arriving during the server call is
            // handled as unknown and unsubscribed through its raising manager.
            var subscriptionCompactInfo = RemoveSubscriptions(subscriptionIdentifier);
            
            if (subscriptionCompactInfo != null)
            {
                try
                {
                    var channelManager = serverManager.GetChannelManager(subscriptionCompactInfo.ServerName);
                    Unsubscribe(channelManager, subscriptionCompactInfo.SubscriptionIdentifier);
                }
                catch (Exception exception)
                {
                    // Server errors are logged and swallowed, because the local entry is already
                    // gone.
                    logger.LogError(exception, exception.Message);
                }
            }
        }

        protected void OnClientDataChanged(DorsanexChannelManagerBase dorsanexChannelManager, BaseClientSubscriptionData data)
        {
            sync.EnterReadLock();
            try
            {
                if (subscriptions.TryGetValue(data.SubscriptionIdentifier, out var value))
                {
                    // The return still passes through finally, which releases the read lock.
                    DorsanexHub.InvokeFilterd(hubContext, SignalMethod, value.ConnectionId, data, DateTime.Now);
                    return;
                }
            }
            finally
            {
                sync.ExitReadLock();
            }

            // Reached only for ids not in the map, and only after the read lock has been released.
            Unsubscribe(dorsanexChannelManager, data.SubscriptionIdentifier);
        }

        protected ServerSubscriptionServiceBase(IHubContext<DorsanexHub> hubContext, ServerManager serverManager, ILogger logger)
        {
            this.hubContext = hubContext;
            this.serverManager = serverManager;
            this.logger = logger;
        }
    }

    /// <summary>
    /// Service for subscriptions on snapshot messages
    /// </summary>
    public class SnapshotSubscriptionService : ServerSubscriptionServiceBase<ClientSnapshotSubscriptionData>
    {
        protected override string SignalMethod
        {
            // Client method that receives snapshot data changes.
            get { return "onClientSnapshotDataChanged"; }
        }

        protected override ClientSnapshotSubscriptionData Subscribe(IDorsanexChannelManager channelManager, Guid driverIdentifier, Guid itemIdentifier, TimeSpan minRefreshTime, TimeSpan maxRefreshTime)
        {
            return channelManager.SnapshotSubscribe(driverIdentifier, itemIdentifier, minRefreshTime, maxRefreshTime);
        }

        protected override void Unsubscribe(IDorsanexChannelManager channelManager, Guid subscriptionIdentifier)
        {
            channelManager.SnapshotUnsubscribe(subscriptionIdentifier);
        }

        protected override void Unsubscribe(DorsanexChannelManagerBase channelManager, Guid subscriptionIdentifier)
        {
            channelManager.SnapshotUnsubscribe(subscriptionIdentifier);
        }

        /// <summary>
        /// Service constructor
        /// </summary>
        /// <param name="hubContext">Hub context for connection</param>
        /// <param name="serverManager">DORSANEX servers client manager</param>
        public SnapshotSubscriptionService(IHubContext<DorsanexHub> hubContext, ServerManager serverManager, ILogger<SnapshotSubscriptionService> logger) : base(hubContext, serverManager, logger)
        {
            // The handler stays attached to the server manager's event for as long as the service
            // exists.
            serverManager.ClientSnapshotDataChanged += OnClientDataChanged;
        }
    }

    /// <summary>
    /// Service for subscriptions on state messages
    /// </summary>
    public class StateSubscriptionService : ServerSubscriptionServiceBase<ClientStateSubscriptionData>
    {
        protected override string SignalMethod
        {
            // Client method that receives state data changes.
            get { return "onClientStateDataChanged"; }
        }

        protected override ClientStateSubscriptionData Subscribe(IDorsanexChannelManager channelManager, Guid driverIdentifier, Guid itemIdentifier, TimeSpan minRefreshTime, TimeSpan maxRefreshTime)
        {
            return channelManager.StateSubscribe(driverIdentifier, itemIdentifier, minRefreshTime, maxRefreshTime);
        }

        protected override void Unsubscribe(IDorsanexChannelManager channelManager, Guid subscriptionIdentifier)
        {
            channelManager.StateUnsubscribe(subscriptionIdentifier);
        }

        protected override void Unsubscribe(DorsanexChannelManagerBase channelManager, Guid subscriptionIdentifier)
        {
            channelManager.StateUnsubscribe(subscriptionIdentifier);
        }

        /// <summary>
        /// Service constructor
        /// </summary>
        /// <param name="hubContext">Hub context for connection</param>
        /// <param name="serverManager">DORSANEX servers client manager</param>
        public StateSubscriptionService(IHubContext<DorsanexHub> hubContext, ServerManager serverManager, ILogger<SnapshotSubscriptionService> logger) : base(hubContext, serverManager, logger)
        {
            // The handler stays attached to the server manager's event for as long as the service
            // exists.
            serverManager.ClientStateDataChanged += OnClientDataChanged;
        }
    }
}
