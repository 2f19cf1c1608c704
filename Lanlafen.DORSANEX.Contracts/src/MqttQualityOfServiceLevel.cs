namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Specify quality of service levels for MQTT.
  /// </summary>
  public enum MqttQualityOfServiceLevel
  {
    /// <summary>
    /// Much faster, but at the cost of message loss probability.
    /// Fire and forget.
    /// </summary>
    AtMostOnce = 0,
    /// <summary>
    /// Guarantees at least one delivery of a message to an end point.
    /// Maybe with data duplication. <br/>
    /// FireAndWait
    /// </summary>
    AtLeastOnce = 1,
    /// <summary>
    /// Guarantees at exactly one delivery of a message to an end point.
    /// Use a two-phase commit protocol.
    /// </summary>
    ExactlyOnce = 2
  }
}
