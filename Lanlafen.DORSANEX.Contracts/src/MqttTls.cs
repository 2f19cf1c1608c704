using System.Runtime.Serialization;
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Base class for all MQTT TLS configuration types.
  /// </summary>
  [JsonConverter(typeof(JsonInheritanceConverter))]
  [KnownType(typeof(MqttCertificateTls))]
  [KnownType(typeof(MqttNoTls))]
  public abstract class MqttTls
  {
  }
}
