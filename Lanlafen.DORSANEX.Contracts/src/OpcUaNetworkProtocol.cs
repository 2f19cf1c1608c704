namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// The "network protocol" of the endpoint.
/// </summary>
public enum OpcUaNetworkProtocol
{
  /// <summary>
  /// OPC TCP.
  /// </summary>
  OpcTcp,

  /// <summary>
  /// HTTP.
  /// </summary>
  Http,

  /// <summary>
  /// HTTPS (secured). 
  /// </summary>
  Https
}
