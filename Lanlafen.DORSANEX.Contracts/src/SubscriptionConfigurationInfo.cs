using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

using Lanlafen.DORSANEX;

namespace Lanlafen.DORSANEX.Contracts
{
    /// <summary>
    /// The base input parameter type for subscribing methods
    /// </summary>
    [DataContract]
    public class SubscriptionConfigurationInfo
    {
        /// <summary>
        /// Subscription identifier
        /// </summary>
        [DataMember]
        public Guid SubscriptionIdentifier { get; set; }

        /// <summary>
        /// Port for UDP datagramms
        /// </summary>
        [DataMember]
        public int UdpPort { get; set; }

        /// <summary>
        /// Snapshot identifier;
        /// Null to subscription means subscription to default snapshot
        /// </summary>
        [DataMember]
        public Guid SnapshotIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the minimum refresh period.
        /// </summary>
        /// <value>The minimum refresh period.</value>
        [DataMember]
        public TimeSpan MinRefreshPeriod { get; set; }

        /// <summary>
        /// Gets or sets the maximum refresh period.
        /// </summary>
        /// <value>The maximum refresh period.</value>
        [DataMember]
        public TimeSpan MaxRefreshPeriod { get; set; }

        /// <summary>
        /// Gets or sets the expiration period.
        /// </summary>
        /// <value>The expiration period.</value>
        [DataMember]
        public TimeSpan ExpirationPeriod { get; set; }
    }
}
