/*
 * Request for NC program event info. Equality adds a type check to the base comparison, and the
 * hash folds the base hash together with the driver identifier and channel.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class NCProgramEventInfoChangedParams : EventInfoBaseSubscriptionParams {
  public override bool Equals(object obj) => obj is NCProgramEventInfoChangedParams param && base.Equals(obj) &&
    DriverIdentifier == param.DriverIdentifier && Channel == param.Channel;
  public override int GetHashCode() => ((unchecked(-2026084204 * -1521134295) + base.GetHashCode()) * -1521134295 + DriverIdentifier.GetHashCode()) * -1521134295 +
    Channel.GetHashCode();
}
