/*
 * A key made of one indicator id. Instances are equal exactly when their ids match, and the hash
 * comes only from that id, which keeps it consistent with Equals.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorValidationStatusChangedParams : SignalRSubscriptionParams
{
  public required long IndicatorId { get; set; }

  public override bool Equals(object obj)
  {
    return obj is IndicatorValidationStatusChangedParams indicatorValidationParams
      && IndicatorId == indicatorValidationParams.IndicatorId;
  }

  public override int GetHashCode()
  {
    return HashCode.Combine(IndicatorId);
  }
}
