/*
 * OPC UA node classes: Unspecified is 0 and every other member is a single bit, following the
 * standard NodeClass numbering.
 */
namespace Lanlafen.DORSANEX.Contracts;

public enum OpcUaNodeClass
{
  Unspecified = 0,

  Object = 1,

  Variable = 2,

  Method = 4,

  ObjectType = 8,

  VariableType = 16,

  ReferenceType = 32,

  DataType = 64,

  View = 128
}
