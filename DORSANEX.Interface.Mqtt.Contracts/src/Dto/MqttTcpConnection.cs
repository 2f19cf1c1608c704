using System;

namespace DORSANEX.Interface.Mqtt.Contracts.Dto
{
    /// <summary>
    /// Use TCP/IP for connection.
    /// </summary>
    public sealed class MqttTcpConnection : MqttConnection
    {
        /// <summary>
        /// Default instance.
        /// </summary>
        public static readonly MqttTcpConnection Default = new();

        /// <summary>
        /// Constructs an URI for the MQTT broker object.
        /// </summary>
        /// <returns><see cref="Uri"/> object.</returns>
        public override Uri BuildUri() => new UriBuilder("tcp", Host, (int)Port).Uri;
    }
}
