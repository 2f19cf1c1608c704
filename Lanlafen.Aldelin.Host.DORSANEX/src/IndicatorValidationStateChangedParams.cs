/*
 * A key made of one indicator id. Two instances are equal when their ids match, and the hash is
 * built from that id alone, so equal instances hash alike.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorValidationStateChangedParams : SignalRSubscriptionParams
{
  public required long IndicatorId { get; set; }

  public override bool Equals(object obj)
  {
    return obj is IndicatorValidationStateChangedParams indicatorValidationParams
      && IndicatorId == indicatorValidationParams.IndicatorId;
  }

  public override int GetHashCode()
  {
    return HashCode.Combine(IndicatorId);
  }
}
