/*
 * A key made of an equipment id. Instances are equal when the ids match, and the hash is a fixed
 * offset plus the id's hash, so equal ids hash alike.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MaintenanceChangedParams : SignalRSubscriptionParams
{
  public long EquipmentId { get; set; }

  public override bool Equals(object obj)
  {
    return obj is MaintenanceChangedParams maintenanceChangedSubscription
      && EquipmentId == maintenanceChangedSubscription.EquipmentId;
  }

  public override int GetHashCode()
  {
    return 136992330 + EquipmentId.GetHashCode();
  }
}
