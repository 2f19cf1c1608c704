using System;
using System.Runtime.Serialization;

using System.ComponentModel.DataAnnotations;

using Newtonsoft.Json;

using NJsonSchema.NewtonsoftJson.Converters;

namespace DORSANEX.Interface.Mqtt.Contracts.Dto
{
    /// <summary>
    /// Connection protocol to use when connecting to the MQTT broker.
    /// </summary>
    [JsonConverter(typeof(JsonInheritanceConverter))]
    [KnownType(typeof(MqttTcpConnection))]
    public abstract class MqttConnection
    {
        /// <summary>
        /// Constructs an URI for the MQTT broker object.
        /// </summary>
        /// <returns><see cref="Uri"/> object.</returns>
        public abstract Uri BuildUri();

        /// <summary>
        /// Broker host (defaults to <c>localhost</c>).
        /// </summary>
        [Required]
        public string Host { get; init; } = "localhost";

        /// <summary>
        /// Broker port (defaults to <c>1883</c>).
        /// </summary>
        public virtual ushort Port { get; init; } = 1883;
    }
}
