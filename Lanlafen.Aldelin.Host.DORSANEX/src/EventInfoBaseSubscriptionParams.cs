/*
 * Base request for per-driver, per-channel subscriptions. Equality needs the same driver
 * identifier, the same channel and the exact same runtime type, so a mode request never equals a
 * state request with identical values. The hash combines both fields.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public abstract class EventInfoBaseSubscriptionParams : SignalRSubscriptionParams {
  public Guid DriverIdentifier { get; set; }
  public int Channel { get; set; }

  public override bool Equals(object obj) => obj is EventInfoBaseSubscriptionParams p && p.DriverIdentifier == DriverIdentifier &&
    p.Channel == Channel && obj.GetType() == GetType();
  public override int GetHashCode() => (unchecked(1837621390 * -1521134295) + DriverIdentifier.GetHashCode()) * -1521134295 + Channel.GetHashCode();
}
