/*
 * Describes an OPC UA driver's structure as a flat array of node descriptors.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class OpcUaDriverStructureInfo : DriverStructureInfo
{
  public OpcUaNodeDescriptor[] Nodes { get; set; } 
}
