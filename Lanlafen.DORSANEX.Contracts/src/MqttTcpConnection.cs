using System;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents the underneath TCP communication for MQTT.
  /// </summary>
  public sealed class MqttTcpConnection : MqttConnection
  {
    public override Uri BuildUri()
    {
      return new UriBuilder("tcp", Host, Port).Uri;
    }
  }
}
