using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Представляет группу SignalR-подключений.
    /// </summary>
    /// <param name="name">Имя группы.</param>
    /// <param name="subscriptionTypeName">Имя типа подписки.</param>
    /// <param name="subscription">Подписка.</param>
    /// <param name="param">Параметры подписки.</param>
    [JsonExcludeTypeInfo]
    public class SignalRSubscriptionGroup(string name,
        string subscriptionTypeName,
        IDisposable subscription,
        SignalRSubscriptionParams param)
    {
        /// <summary>
        /// Возвращает коллекцию всех подключений SignalR, подписанных на данную группу.
        /// </summary>
        [JsonProperty(TypeNameHandling = TypeNameHandling.None,
            ItemTypeNameHandling = TypeNameHandling.None)]
        public Dictionary<string, HashSet<Guid>> SubscriptionsByConnectionId { get; } = [];

        /// <summary>
        /// Возвращает имя группы.
        /// </summary>
        public string Name { get; } = name;

        /// <summary>
        /// Возвращает имя типа подписки.
        /// </summary>
        public string SubscriptionTypeName { get; } = subscriptionTypeName;

        /// <summary>
        /// Возвращает параметры подписки.
        /// </summary>
        public SignalRSubscriptionParams SubscriptionParam { get; } = param;

        /// <summary>
        /// Возвращает подписку.
        /// </summary>
        [JsonIgnore]
        public IDisposable Subscription { get; } = subscription;

        /// <summary>
        /// Добавляет клиента с указанным идентификатором подключения.
        /// </summary>
        /// <param name="connectionId">Идентификатор подключения SignalR.</param>
        public Guid AddClient(string connectionId)
        {
            // The per-connection set is created lazily on the first subscription, so a connection
            // with no subscriptions has no entry at all.
            if (!SubscriptionsByConnectionId.TryGetValue(connectionId, out var subscriptionsByConnection))
            {
                subscriptionsByConnection = [];
                SubscriptionsByConnectionId[connectionId] = subscriptionsByConnection;
            }

            // Every call gets a new id, so the same connection can hold several subscriptions in
            // one group at once.
            var subscriptionId = Guid.NewGuid();
            subscriptionsByConnection.Add(subscriptionId);

            return subscriptionId;
        }

        /// <summary>
        /// Удаляет подписку клиента с определенным идентификатором подключения и подписки.
        /// </summary>
        /// <param name="connectionId">Идентификатор подключения SignalR.</param>
        /// <param name="subscriptionId">Идентификатор оформленной подписки клиента.</param>
        /// <param name="subscriptionsLeft">Оставшееся количество подписок у клиента с идентификатором подключения.</param>
        /// <returns>Возвращает <c>true</c> если подписка была удалена, в противном случае - <c>false</c>.</returns>
        public bool RemoveSubscription(string connectionId, Guid subscriptionId, out int subscriptionsLeft)
        {
            // subscriptionsLeft is 0 when the connection is unknown. Callers can use it to tell
            // that the connection no longer needs this group.
            subscriptionsLeft = 0;
            if (SubscriptionsByConnectionId.TryGetValue(connectionId, out var subscriptionsByConnection))
            {
                // The set stays in the dictionary even when it becomes empty. Only
                // RemoveConnection deletes the connection's key.
                var result = subscriptionsByConnection.Remove(subscriptionId);
                subscriptionsLeft = subscriptionsByConnection.Count;

                return result;
            }

            return false;
        }

        /// <summary>
        /// Удаляет все подписки клиента с определенным идентификатором подключения.
        /// </summary>
        /// <param name="connectionId">Идентификатор подключения SignalR.</param>
        /// <returns>Возвращает количество удаленных подписок.</returns>
        public int RemoveConnection(string connectionId)
        {
            // Returns 0 for an unknown connection, so calling this for a connection that has
            // already been removed is harmless.
            if (SubscriptionsByConnectionId.TryGetValue(connectionId, out var subscriptionsByConnection))
            {
                var removedSubscriptions = subscriptionsByConnection.Count;
                SubscriptionsByConnectionId.Remove(connectionId);

                return removedSubscriptions;
            }

            return 0;
        }
    }
}
