/*
 * Holds one SignalR client together with disposable subscriptions keyed by generated Guids.
 * Removing an id disposes the matching subscription, and disposing the connection disposes all of
 * them.
 */
using System;
using System.Collections.Concurrent;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public sealed class SignalRConnection : IDisposable
    {
        #region Properties

        public ISignalRClient Client { get; }

        #endregion

        private readonly ConcurrentDictionary<Guid, IDisposable> subscriptions = new ConcurrentDictionary<Guid, IDisposable>();

        #region Work with subscriptions

        public Guid AddSubscription(IDisposable subscription)
        {
            // A new Guid is created on each call. The caller must keep the returned id to remove
            // the subscription later.
            Guid id = Guid.NewGuid();
            subscriptions.TryAdd(id, subscription);
            return id;
        }

        public void RemoveSubscription(Guid subscriptionId)
        {
            // TryRemove hands an entry to at most one caller, so concurrent removals dispose a
            // subscription only once. An unknown id is ignored.
            if (subscriptions.TryRemove(subscriptionId, out IDisposable subscription))
            {
                subscription.Dispose();
            }
        }
        #endregion

        #region Dispose

        public void Dispose()
        {
            foreach (var subscription in subscriptions)
            {
                subscription.Value.Dispose();
            }
        }

        #endregion

        #region Constructors

        public SignalRConnection(ISignalRClient client)
        {
            Client = client;
        }

        #endregion

    }
}
