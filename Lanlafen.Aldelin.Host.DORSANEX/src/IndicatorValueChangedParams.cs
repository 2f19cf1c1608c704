/*
 * Parameters for one indicator's value stream. Equality compares IndicatorId, and the hash adds a
 * fixed offset to the id's hash, so equal ids give equal hashes.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorValueChangedParams : SignalRSubscriptionParams
{
  public long IndicatorId { get; set; }

  public override bool Equals(object obj)
  {
    return obj is IndicatorValueChangedParams indicatorValueParams
      && IndicatorId == indicatorValueParams.IndicatorId;
  }

  public override int GetHashCode()
  {
    return -1974883493 + IndicatorId.GetHashCode();
  }
}
