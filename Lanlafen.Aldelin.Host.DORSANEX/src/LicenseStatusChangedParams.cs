/*
 * A key with no fields: every instance equals every other and returns the constant hash 1.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class LicenseStatusChangedParams : SignalRSubscriptionParams
{
  public override bool Equals(object obj)
  {
    return obj is LicenseStatusChangedParams;
  }

  public override int GetHashCode()
  {
    return 1;
  }
}
