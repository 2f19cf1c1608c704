/*
 * Parameters that filter job changes by equipment. EquipmentId may be null, and two null ids
 * compare equal because the lifted == treats null == null as true.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class JobChangedParams : SignalRSubscriptionParams
{
  public long? EquipmentId { get; set; }

  public override bool Equals(object obj)
  {
    return obj is JobChangedParams jobChangedSubscription
      && EquipmentId == jobChangedSubscription.EquipmentId;
  }

  public override int GetHashCode()
  {
    return HashCode.Combine(EquipmentId);
  }
}
