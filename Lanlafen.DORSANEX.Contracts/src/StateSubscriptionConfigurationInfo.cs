using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
    /// <summary>
    /// Contains state subscription configuration options.
    /// </summary>
    [DataContract]
    public class StateSubscriptionConfigurationInfo
    {
        /// <summary>
        /// Subscription identifier.
        /// </summary>
        [DataMember]
        public Guid SubscriptionIdentifier { get; set; }

        /// <summary>
        /// UDP port which should be used by DORSANEX Core to send UDP datagramms with current state values.
        /// </summary>
        [DataMember]
        public int UdpPort { get; set; }

        /// <summary>
        /// Driver identifier.
        /// </summary>
        [DataMember]
        public Guid DriverIdentifier { get; set; }

        /// <summary>
        /// Driver state identifier which is the source of current state values.
        /// </summary>
        [DataMember]
        public Guid DriverStateIdentifier { get; set; }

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
