/*
 * Operator downtime counts, classified and total, with the total downtime duration and the total
 * shift duration.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class OperatorDowntimeStatisticModel
  {
    public int ClassifiedDowntimeCount { get; set; }
    public int TotalClassifiedCount { get; set; }
    public TimeSpan TotalDowntimeDuration { get; set; }
    public TimeSpan TotalShiftDuration { get; set; }
  }
}
