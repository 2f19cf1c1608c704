/*
 * Identifies an OPC UA node to read by id and an optional index range. Unlike OpcUaNodeDescriptor,
 * a missing index range stays null here.
 */
using System;


namespace Lanlafen.DORSANEX.Contracts;

public class OpcUaNodeQuery
{
  public string NodeId { get; private set; }

  public string IndexRange { get; private set; }

  public OpcUaNodeQuery(string nodeId, string indexRange = null) : this()
  {
    NodeId = nodeId ?? throw new ArgumentNullException(nameof(nodeId));
    IndexRange = indexRange;
  }

  private OpcUaNodeQuery()
  {
  }
}
