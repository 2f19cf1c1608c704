/*
 * A key with no fields: instances are all equal and share one hash, taken from the string hash of
 * the type name.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MachineStateChangedParams : SignalRSubscriptionParams
{
  public override int GetHashCode()
  {
    return GetType().Name.GetHashCode();
  }

  public override bool Equals(object obj)
  {
    return obj is MachineStateChangedParams;
  }
}
