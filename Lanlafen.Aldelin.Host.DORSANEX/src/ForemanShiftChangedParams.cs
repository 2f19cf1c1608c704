/*
 * A key with no fields: every instance equals every other and returns the constant hash 1.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ForemanShiftChangedParams : SignalRSubscriptionParams
{
  public override int GetHashCode()
  {
    return 1;
  }

  public override bool Equals(object obj)
  {
    return obj is ForemanShiftChangedParams;
  }
}
