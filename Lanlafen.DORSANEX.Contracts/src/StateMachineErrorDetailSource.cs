/*
 * Wraps the node configuration that serves as the error detail source.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class StateMachineErrorDetailSource
{
  public NodeConfig Source { get; set; }
}
