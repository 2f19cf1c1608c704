namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Specify protocol version to use.
  /// </summary>
  public enum MqttProtocolVersion
  {
    /// <summary>
    /// Protocol version 3.0
    /// </summary>
    V300 = 3,
    /// <summary>
    /// Protocol version 3.1.1
    /// </summary>
    V311 = 4,
    /// <summary>
    /// Protocol version 5
    /// </summary>
    V500 = 5
  }
}
