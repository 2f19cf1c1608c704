/*
 * Maps each OpcUaNetworkProtocol value to its URI scheme string; for example, OpcTcp maps to
 * "opc.tcp". Any value missing from the table, including an undefined value cast to the enum,
 * throws InvalidOperationException and never returns null.
 */
using System;
using System.Collections.Generic;


namespace Lanlafen.DORSANEX.Contracts;

public static class OpcUaNetworkProtocolParser
{
  private static readonly Dictionary<OpcUaNetworkProtocol, string> protocols = new()
    {
      { OpcUaNetworkProtocol.OpcTcp, "opc.tcp" },
      { OpcUaNetworkProtocol.Http, "http" },
      { OpcUaNetworkProtocol.Https, "https" }
    };

  public static string AsString(OpcUaNetworkProtocol protocol)
  {
    if (!protocols.TryGetValue(protocol, out var result)) {
      throw new InvalidOperationException($"Invalid protocol: {protocol}");
    }

    return result;
  }
}
