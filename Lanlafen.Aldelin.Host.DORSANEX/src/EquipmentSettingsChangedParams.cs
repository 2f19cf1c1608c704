/*
 * Identifies a settings subscription by equipment id alone, so two requests for the same equipment
 * compare equal and hash alike.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentSettingsChangedParams : SignalRSubscriptionParams {
  public long EquipmentId { get; set; }
  public override bool Equals(object obj) => obj is EquipmentSettingsChangedParams p && p.EquipmentId == EquipmentId;
  public override int GetHashCode() => EquipmentId.GetHashCode();
}
