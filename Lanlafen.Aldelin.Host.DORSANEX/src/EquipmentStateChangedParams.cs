/*
 * Identifies a state subscription by its ordered array of equipment ids. Equality and hash both
 * work element by element, so [1,2] matches [1,2] but not [2,1].
 */
using System.Collections;
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentStateChangedParams : SignalRSubscriptionParams {
  public long[] EquipmentIds { get; set; } = [];

  public override bool Equals(object obj) =>
    obj is EquipmentStateChangedParams p && EquipmentIds.SequenceEqual(p.EquipmentIds);

  public override int GetHashCode() => ((IStructuralEquatable)EquipmentIds).GetHashCode(EqualityComparer<long>.Default);
}
