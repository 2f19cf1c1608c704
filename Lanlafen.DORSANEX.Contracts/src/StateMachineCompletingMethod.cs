/*
 * Wraps the node configuration that the completing method targets.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class StateMachineCompletingMethod
{
  public NodeConfig Target { get; set; }
}
