/*
 * Carries a time trigger's schedule copied from its entity. IsValid checks that both the wait
 * until the start and one repeat period fit under a ceiling of 4294967294 milliseconds.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{

  public class TimeTriggerDto
  {

    public long SignalId { get; set; }
    public long Id { get; set; }
    public string Name { get; set; }
    public DateTimeOffset StartTimeStamp { get; set; }
    public int Interval { get; set; }
    public PeriodRepeatType RepeatType { get; set; }


    public bool IsValid()
    {
      // Only a future start is limited; a past start gives a negative difference and passes.
      if ((StartTimeStamp - DateTimeOffset.Now).TotalMilliseconds > 4294967294L)
        return false;
      // Repeating triggers need a positive Interval; with No repeat, Interval is not checked.
      if (RepeatType != PeriodRepeatType.No && Interval <= 0)
        return false;
      switch (RepeatType) {
        case PeriodRepeatType.No:
          return true;
        case PeriodRepeatType.Second:
          // The 1000L factor makes the product long, so large Interval values cannot overflow int.
          return Interval * 1000L <= 4294967294L;
        case PeriodRepeatType.Minute:
          return Interval * 1000L * 60L <= 4294967294L;
        case PeriodRepeatType.Hour:
          return Interval * 1000L * 60L * 60L <= 4294967294L;
        // Example: 49 days is 49 × 86,400,000 = 4,233,600,000 and passes, while 50 days is
        // 4,320,000,000 and fails.
        case PeriodRepeatType.Day:
          return Interval * 1000L * 60L * 60L * 24L <= 4294967294L;
        case PeriodRepeatType.Week:
          // Example: 7 weeks is 4,233,600,000 and passes, while 8 weeks fails.
          return Interval * 1000L * 60L * 60L * 24L * 7L <= 4294967294L;
        case PeriodRepeatType.Month:
          // Months have no fixed length in milliseconds, so only an Interval of 1 is accepted;
          // longer intervals can exceed the ceiling.
          return Interval == 1;
        default:
          return false;
      }
    }


    public TimeTriggerDto() { }


    /// <summary>
    /// entity.SignalEntity must be loaded, since its Id is read directly.
    /// </summary>
    public TimeTriggerDto(TimeTriggerEntity entity)
    {
      Id = entity.Id;
      SignalId = entity.SignalEntity.Id;
      Name = entity.Name;
      StartTimeStamp = entity.StartTimeStamp;
      Interval = entity.Interval;
      RepeatType = entity.RepeatType;
    }
  }
}
