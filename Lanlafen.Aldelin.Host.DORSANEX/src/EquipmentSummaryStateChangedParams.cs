/*
 * Identifies a summary state subscription by equipment id. The hash adds a fixed offset to the
 * id's hash, so equal requests still hash alike.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentSummaryStateChangedParams : SignalRSubscriptionParams {
  public long EquipmentId { get; set; }

  public override bool Equals(object obj) =>
    obj is EquipmentSummaryStateChangedParams param && EquipmentId == param.EquipmentId;

  public override int GetHashCode() => 136992330 + EquipmentId.GetHashCode();
}
