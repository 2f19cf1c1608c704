namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents NO TLS authentication for MQTT.
  /// </summary>
  public sealed class MqttNoTls : MqttTls
  {
  }
}
