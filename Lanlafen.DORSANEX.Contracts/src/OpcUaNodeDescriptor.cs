/*
 * Immutable description of one OPC UA node found by browsing: its node class, id, name, whether it
 * has children, and an index range.
 */
using System;


namespace Lanlafen.DORSANEX.Contracts;

public class OpcUaNodeDescriptor
{
  public string Name { get; private set; }

  public string NodeId { get; private set; }

  public string IndexRange { get; private set; }

  public OpcUaNodeClass NodeClass { get; private set; }

  public bool HasChildren { get; private set; }

  public OpcUaNodeDescriptor(OpcUaNodeClass nodeClass, string nodeId, string name, bool hasChildren, string indexRange = null)
  {
    NodeClass = nodeClass;
    NodeId = nodeId ?? throw new ArgumentNullException("nodeId");
    Name = name ?? throw new ArgumentNullException("name");
    HasChildren = hasChildren;
    // A null index range becomes an empty string, so readers need no null check. A null nodeId or
    // name throws ArgumentNullException.
    IndexRange = indexRange ?? string.Empty;
  }
}
