/*
 * Declares the snapshot subscription operations, and the LogService attribute marks it. Callers
 * can list subscription identifiers or full SubscriptionConfigurationInfo records for an IP
 * address string, or subscribe with a configuration and an address. Unsubscribe and Renew take
 * only the subscription Guid.
 */
using System;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
    /// <summary>
    /// The WCF contract for managing snapshot data subscription.
    /// </summary>
    [LogService]
    public interface ISnapshotSubscriptionService
    {
        Guid[] GetSubscriptionIdentifiers( string ipAddress );
        SubscriptionConfigurationInfo[] GetSubscriptions( string ipAddress );
        void Subscribe( SubscriptionConfigurationInfo configurationInfo, string ipAddress );
        void Unsubscribe( Guid subscriptionIdentifier );
        void Renew( Guid subscriptionIdentifier );
    }
}
