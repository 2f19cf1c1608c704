/*
 * Schedules a time-based event on a one-shot Timer: the first fire is at StartTime, then, for
 * repeating types, each next fire comes Interval units of RepeatType later. When StartTime already
 * lies in the past, the constructor moves to the first whole multiple of Interval after now,
 * counted from StartTime. Each timer callback re-arms the timer from the current clock before
 * raising Fired, so later fires are counted from the callback's time, not from StartTime.
 */
using System;
using System.Threading;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Одиночный таймер, который генерирует событие срабатывания по времени.
/// </summary>
public class TimeTrigger : IDisposable
{
  private readonly Timer timer;
  private bool disposed;

  /// <summary>
  /// Событие срабатывания таймера.
  /// </summary>
  public event Action<DateTimeOffset> Fired;

  /// <summary>
  /// Время запуска таймера.
  /// </summary>
  public DateTimeOffset StartTime { get; private set; }

  /// <summary>
  /// Повторять каждый указанный интервал времени.
  /// </summary>
  public PeriodRepeatType RepeatType { get; private set; }

  ///<summary>
  /// Интервал повторений.
  /// </summary>
  public int Interval { get; private set; }

  /// <summary>
  /// The last scheduled fire time; it keeps its default until a timer is first armed.
  /// </summary>
  public DateTimeOffset NextTime { get; private set; }

  private void SetTimer(DateTimeOffset fireTime, DateTimeOffset now)
  {
    var dueTime = fireTime - now;
    // A fire time in the past is dropped, leaving the timer idle and NextTime unchanged.
    if (dueTime < TimeSpan.Zero) return;
    NextTime = fireTime;
    timer.Change(dueTime, Timeout.InfiniteTimeSpan);
  }
  
  private void SetNextTimer(DateTimeOffset fromTime)
  {
    // With no repeat, the timer stays idle after the single fire.
    if (RepeatType == PeriodRepeatType.No) return;
    var nextFireTime = CalculateNextFireTime(fromTime);    
    SetTimer(nextFireTime, fromTime);
  }
  
  private DateTimeOffset CalculateNextFireTime(DateTimeOffset fromTime)
  {
    // Week adds 7 days per interval; Month adds calendar months, so Jan 31 plus one month gives
    // the end of February.
    return RepeatType switch {
      PeriodRepeatType.Second => fromTime.AddSeconds(Interval),
      PeriodRepeatType.Minute => fromTime.AddMinutes(Interval),
      PeriodRepeatType.Hour => fromTime.AddHours(Interval),
      PeriodRepeatType.Day => fromTime.AddDays(Interval),
      PeriodRepeatType.Week => fromTime.AddDays(Interval * 7),
      PeriodRepeatType.Month => fromTime.AddMonths(Interval),
      _ => throw new ArgumentOutOfRangeException("RepeatType " + RepeatType + " is not supported by time triggers")
    };
  }

  private DateTimeOffset CalculateClosestNextFireTime(DateTimeOffset now)
  {
    // Counts the RepeatType periods elapsed since StartTime, which may be fractional. For Month,
    // whole calendar months are counted, minus one when adding that many months to StartTime
    // overshoots now; start Jan 20 and now Mar 10 gives 2 - 1 = 1.
    var dueTime = now - StartTime;
    var repeatPeriodsCount = RepeatType switch {
      PeriodRepeatType.Second => dueTime.TotalSeconds,
      PeriodRepeatType.Minute => dueTime.TotalMinutes,
      PeriodRepeatType.Hour => dueTime.TotalHours,
      PeriodRepeatType.Day => dueTime.TotalDays,
      PeriodRepeatType.Week => dueTime.TotalDays / 7,
      PeriodRepeatType.Month => (now.Year - StartTime.Year) * 12 + now.Month - StartTime.Month
        - (StartTime.AddMonths((now.Year - StartTime.Year) * 12 + now.Month - StartTime.Month) > now ? 1 : 0),
      _ => throw new ArgumentException($"RepeatType {RepeatType} is not supported")
    };

    // Rounds down to the last multiple of Interval and adds one Interval. For Hour with Interval 3
    // and 7.5 h elapsed, 7.5 - 1.5 = 6, plus 3 gives 9, so the fire is at StartTime + 9 h.
    var intervalsForNextFiring =
      Math.Round(repeatPeriodsCount - repeatPeriodsCount % Interval, 0) + Interval;

    return RepeatType switch {
      PeriodRepeatType.Second => StartTime.AddSeconds(intervalsForNextFiring),
      PeriodRepeatType.Minute => StartTime.AddMinutes(intervalsForNextFiring),
      PeriodRepeatType.Hour => StartTime.AddHours(intervalsForNextFiring),
      PeriodRepeatType.Day => StartTime.AddDays(intervalsForNextFiring),
      PeriodRepeatType.Week => StartTime.AddDays(intervalsForNextFiring * 7),
      PeriodRepeatType.Month => StartTime.AddMonths((int)intervalsForNextFiring),
      _ => throw new ArgumentException($"RepeatType {RepeatType} is not supported")
    };
  }

  /// <summary>
  /// Срабатывание таймера: планирует следующее срабатывание и выдаёт событие.
  /// </summary>
  private void OnTimer(object o)
  {
    // The timer is re-armed before Fired is raised, so a slow handler does not push back the next
    // schedule.
    var now = DateTimeOffset.Now;
    SetNextTimer(now);      
    Fired?.Invoke(now);
  }

  /// <summary>
  /// Останавливает и освобождает экземпляр
  /// </summary>
  public void Dispose()
  {
    Dispose(disposing: true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Останавливает и освобождает экземпляр
  /// </summary>
  protected virtual void Dispose(bool disposing)
  {
    if (!disposed)
    {
      if (disposing)
      {
        timer.Dispose();
      }

      disposed = true;
    }
  }

  /// <summary>
  ///  Создает объект одиночного триггера времени.
  /// </summary>
  public TimeTrigger(TimeTriggerEntity entity)
    : this(entity.StartTimeStamp, DateTimeOffset.Now, entity.RepeatType, entity.Interval)
  {
  }

  /// <summary>
  /// Создает объект одиночного триггера времени.
  /// </summary>
  /// <param name="startTime">Время первого запуска.</param>
  /// <param name="now">текущее время.</param>
  /// <param name="repeatType">Интервал типа запуска.</param>
  /// <param name="interval">Дополнительный параметр, конкртетизирует период.</param>
  public TimeTrigger(DateTimeOffset startTime, DateTimeOffset now, PeriodRepeatType repeatType, int interval)
  {
    StartTime = startTime;
    RepeatType = repeatType;
    Interval = interval;
    timer = new Timer(OnTimer);

    // A start at or after now is armed directly, even for repeating types; OnTimer schedules the
    // repeats that follow.
    if (startTime >= now)
    {
      SetTimer(startTime, now);
      return;
    }

    // A past start without repeat never fires.
    if (repeatType == PeriodRepeatType.No)
      return;

    var nextFireTime = CalculateClosestNextFireTime(now);
      
    SetTimer(nextFireTime, now);
  }
}
