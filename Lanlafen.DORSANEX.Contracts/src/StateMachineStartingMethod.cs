/*
 * Pairs a target node configuration with its list of input arguments.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class StateMachineStartingMethod
{
  public NodeConfig Target { get; set; }

  public InputArgumentConfig[] Inputs { get; set; }
}
