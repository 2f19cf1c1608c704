using System.Runtime.Serialization;

using Newtonsoft.Json;

using NJsonSchema.NewtonsoftJson.Converters;

namespace DORSANEX.Interface.Mqtt.Contracts.Dto
{
    /// <summary>
    /// TLS configuration when connecting to the MQTT broker.
    /// </summary>
    [JsonConverter(typeof(JsonInheritanceConverter))]
    [KnownType(typeof(MqttCertificateTls))]
    [KnownType(typeof(MqttNoTls))]
    public abstract class MqttTls
    {
        /// <summary>
        /// Protected to prevent instantiation.
        /// </summary>
        protected MqttTls()
        {
        }
    }
}
