/*
 * Makes every staff subscription request equal to every other, with one shared hash, so any two
 * instances collapse into one request.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EquipmentStaffChangedParams : SignalRSubscriptionParams {
  public override int GetHashCode() => 1;
  public override bool Equals(object obj) => obj is EquipmentStaffChangedParams;
}
