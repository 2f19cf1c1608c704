/*
 * Wraps the node configuration that serves as the file source.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class StateMachineFileSource
{
  public NodeConfig Source { get; set; }
}
