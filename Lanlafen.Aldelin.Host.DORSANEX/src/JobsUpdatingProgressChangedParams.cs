/*
 * A key with no fields: all instances are equal and share one hash, taken from the string hash of
 * the type name, which stays fixed within a process.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class JobsUpdatingProgressChangedParams : SignalRSubscriptionParams
{
  public override bool Equals(object obj)
  {
    return obj is JobsUpdatingProgressChangedParams;
  }

  public override int GetHashCode()
  {
    return GetType().Name.GetHashCode();
  }
}
