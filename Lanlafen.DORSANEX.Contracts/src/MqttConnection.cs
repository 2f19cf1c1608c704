using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Base class of all protocol specific MQTT connection configurations.
  /// </summary>
  [JsonConverter(typeof(JsonInheritanceConverter))]
  [KnownType(typeof(MqttTcpConnection))]
  public abstract class MqttConnection
  {
    /// <summary>
    /// This is the default host for a connection built without one, such as the TCP connection
    /// created by MqttInterfaceConfiguration.
    /// </summary>
    public const string DefaultHost = "localhost";

    private string host = DefaultHost;

    /// <summary>
    /// Host address. Default value = <see cref="DefaultHost"/>
    /// </summary>
    public string Host
    {
      get => host;
      init
      {
        ArgumentNullException.ThrowIfNull(host);
        host = value;
      }
    }

    /// <summary>
    /// Port to connect. Default value = 1883
    /// </summary>
    public virtual ushort Port { get; set; } = 1883;

    /// <summary>
    /// Build proper uri to represent connection.
    /// </summary>
    public abstract Uri BuildUri();

    /// <summary>
    /// Validate configuration.
    /// </summary>
    public virtual IEnumerable<Exception> Validate()
    {
      // Empty and whitespace-only hosts are reported as errors instead of thrown. Validate is
      // lazy, so nothing is checked until the result is enumerated.
      if (string.IsNullOrWhiteSpace(Host))
      {
        yield return new ArgumentNullException(nameof(Host));
      }
    }
  }
}
