/*
 * A key with no fields: any JobsRemovedParams equals any other, and the hash comes from the
 * runtime type.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class JobsRemovedParams : SignalRSubscriptionParams
{
  public override bool Equals(object obj)
  {
    return obj is JobsRemovedParams;
  }

  public override int GetHashCode()
  {
    return HashCode.Combine(GetType());
  }
}
