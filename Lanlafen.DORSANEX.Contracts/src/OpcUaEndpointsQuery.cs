/*
 * Identifies an OPC UA server by protocol, host, port and endpoint URI when its endpoints are
 * listed.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class OpcUaEndpointsQuery
{
  public OpcUaNetworkProtocol Protocol { get; set; }

  public string Host { get; set; }

  public int Port { get; set; }

  public string EndpointUri { get; set; }

}
