using System;

using System.ComponentModel.DataAnnotations;

namespace DORSANEX.Interface.Mqtt.Contracts.Dto
{
    /// <summary>
    /// The configuration of the MQTT interface to the DORSANEX level.
    /// </summary>
    public class MqttInterfaceConfiguration
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public MqttInterfaceConfiguration()
        {
        }

        /// <summary>
        /// The default configuration.
        /// </summary>
        public static readonly MqttInterfaceConfiguration Default = new();

        /// <summary>
        /// These fields take their defaults at construction, so a property left out of an
        /// initializer keeps the default rather than staying null. The init accessors swap an
        /// explicit null for the matching value of Default. Default is itself built through this
        /// constructor, so its own fields always hold these defaults and never depend on the
        /// setters.
        /// </summary>
        private readonly MqttConnection connection = MqttTcpConnection.Default;
        /// <summary>
        /// Each configuration gets its own anonymous credentials instance, while the connection
        /// default is the shared MqttTcpConnection.Default. Sharing that instance is harmless only
        /// because its properties are init-only.
        /// </summary>
        private readonly MqttAuthentication authentication = new MqttAnonymousCredentials();
        /// <summary>
        /// No TLS is the default, so a configuration built without a Tls value connects in plain
        /// TCP through BuildUri.
        /// </summary>
        private readonly MqttTls tls = new MqttNoTls();

        /// <summary>
        /// MQTT broker connection endpoint.
        /// </summary>
        public MqttConnection Connection { get => connection; init => connection = value ?? Default.Connection; }

        /// <summary>
        /// Credentials to use for authentication.
        /// </summary>
        public MqttAuthentication Authentication { get => authentication; init => authentication = value ?? Default.Authentication; }

        /// <summary>
        /// TLS parameters.
        /// </summary>
        public MqttTls Tls { get => tls; init => tls = value ?? Default.Tls; }

        /// <summary>
        /// MQTT protocol version (defaults to <c>MQTT 5 / 500</c>).
        /// </summary>
        public MqttProtocolVersion ProtocolVersion { get; init; } = MqttProtocolVersion.V500;

        /// <summary>
        /// Default quality of service to be used for POSTs and PUTs. Readers must subscribe using
        /// the very same QoS in order to receive messages (defaults to
        /// <see cref="MqttQualityOfServiceLevel.AtLeastOnce"/>).
        /// </summary>
        public MqttQualityOfServiceLevel QualityOfServiceLevel { get; init; } = MqttQualityOfServiceLevel.AtLeastOnce;

        /// <summary>
        /// If <see langword="true"/> the broker will keep the last
        /// posted/updated event for every observable.
        /// </summary>
        public bool RetainMessages { get; init; }

        /// <summary>
        /// Set to override the default event expiry interval as defined by the server, as defined
        /// by the cluster.
        /// </summary>
        public TimeSpan? MessagesExpiryInterval { get; init; }

        /// <summary>
        /// Connection timeout.
        /// </summary>
        [Range(
            typeof(TimeSpan),
            "00:00:01",
            "00:10:00")]
        public TimeSpan Timeout { get; init; } = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Prevents outgoing packet fragmentation.
        /// </summary>
        /// <remarks>
        /// If set, sets maximum packet size to send and prevents packet fragmentation.
        /// </remarks>
        public bool DisablePacketFragmentation { get; init; } = true;

        /// <summary>
        /// The value that indicates the maximum packet size in bytes that the broker can send to
        /// client.
        /// </summary>
        [Range(
            typeof(uint),
            "1024",
            "268435456")]
        public uint MaxPacketSize { get; init; } = 1024;

        /// <summary>
        /// Topic prefix to use for all MQTT interface data and event flows.
        /// </summary>
        [Required]
        public string TopicPrefix { get; init; } = "dorsanex";

        /// <summary>
        /// Client identifier of the DORSANEX server node when connecting to the MQTT broker.
        /// </summary>
        [Required]
        public string ClientId { get; init; } = "dorsanex";
    }
}
