using System.Runtime.Serialization;
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Base class for all MQTT authentication types.
  /// </summary>
  [JsonConverter(typeof(JsonInheritanceConverter))]
  [KnownType(typeof(MqttAnonymousCredentials))]
  [KnownType(typeof(MqttUserNameAndPasswordCredentials))]
  public abstract class MqttAuthentication
  {
  }
}
