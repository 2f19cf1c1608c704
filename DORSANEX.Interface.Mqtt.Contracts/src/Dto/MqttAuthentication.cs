using System.Runtime.Serialization;

using Newtonsoft.Json;

using NJsonSchema.NewtonsoftJson.Converters;

namespace DORSANEX.Interface.Mqtt.Contracts.Dto
{
    /// <summary>
    /// Authentication method to use when connecting to the MQTT broker.
    /// </summary>
    [JsonConverter(typeof(JsonInheritanceConverter))]
    [KnownType(typeof(MqttAnonymousCredentials))]
    [KnownType(typeof(MqttUserNameAndPasswordCredentials))]
    public abstract class MqttAuthentication
    {
        /// <summary>
        /// Protected to prevent instantiation.
        /// </summary>
        protected MqttAuthentication()
        {
        }
    }
}
