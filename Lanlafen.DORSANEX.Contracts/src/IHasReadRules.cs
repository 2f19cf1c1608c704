/*
 * Contract for objects that expose an array of OPC UA read rules through a getter only.
 */
namespace Lanlafen.DORSANEX.Contracts;

public interface IHasReadRules
{
  OpcUaReadRule[] ReadRules { get; }
}
