/*
 * Immutable snapshot of an external interface: whether it is enabled and running, and the current
 * exception text, which is null when omitted.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class ExternalInterfaceState
{
  public ExternalInterfaceState(bool enabled, bool isRunning, string currentException = default)
  {
    Enabled = enabled;
    IsRunning = isRunning;
    CurrentException = currentException;
  }

  public bool Enabled { get; }

  public bool IsRunning { get; }
  
  public string CurrentException { get; }
}
