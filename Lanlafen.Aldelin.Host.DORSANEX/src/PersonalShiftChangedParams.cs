/*
 * A key with no fields: any instance equals any other, and every instance returns hash 1.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class PersonalShiftChangedParams : SignalRSubscriptionParams
{
  public override bool Equals(object obj)
  {
    return obj is PersonalShiftChangedParams;
  }

  public override int GetHashCode()
  {
    return 1;
  }
}
