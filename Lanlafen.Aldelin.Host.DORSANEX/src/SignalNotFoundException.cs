using DORSANEX.Core.Exceptions;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// No signal with the requested id is loaded.
  /// </summary>
  public class SignalNotFoundException : BusinessObjectNotFoundException
  {
    public SignalNotFoundException(long signalId) : base(signalId, $"Signal {signalId} not found") { }
  }
}
