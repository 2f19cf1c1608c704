/*
 * Classification event that also carries a work center id and a timestamp.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ShiftStartedClassificationEvent : ClassificationEvent
  {
    public long WorkCenterId { get; set; }
    public DateTimeOffset Timestamp { get; set; }
  }
}
