/*
 * Mirrors the snapshot subscription contract for state data, exchanging
 * StateSubscriptionConfigurationInfo records. Lookups and Subscribe take an IP address string,
 * while Unsubscribe and Renew take only the subscription Guid.
 */
using System;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
    /// <summary>
    /// The WCF contract for managing state data subscription.
    /// </summary>
    [LogService]
    public interface IStateSubscriptionService
    {
        Guid[] GetSubscriptionIdentifiers(string ipAddress);
        StateSubscriptionConfigurationInfo[] GetSubscriptions(string ipAddress);
        void Subscribe(StateSubscriptionConfigurationInfo configurationInfo, string ipAddress);
        void Unsubscribe(Guid subscriptionIdentifier);
        void Renew(Guid subscriptionIdentifier);
    }
}
