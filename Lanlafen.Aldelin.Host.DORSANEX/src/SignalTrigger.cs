/*
 * Turns a stream of events into a trigger state by evaluating a rule group and, when a timeout is
 * set, holding back the On state until the timeout has passed since the event began. OnEvent
 * computes a fire time from the event's start or timestamp plus the timeout; a fire time already
 * reached is settled at once, and a future one arms a one-shot timer and stores the event. When
 * the timer fires, OnDelayTimer switches the state to On and raises DelayedFire with the stored
 * event, unless an Off or Undefined result has reset the pending fire first. The fire time and
 * CurrentState are changed under lockObject by both the caller's thread and the timer thread.
 */
using System;
using System.Threading;
using Lanlafen.DORSANEX.EventManager;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Сигнальный триггер
/// </summary>
public class SignalTrigger : IDisposable
{
  private readonly Guid driverIdentifier;
  private readonly long id;
  private readonly ILogger<SignalTrigger> logger;
  private readonly IRuleSuitabilityChecker ruleSuitabilityChecker;
  private readonly IDateTimeOffsetProvider clock;
  private readonly object lockObject;
  private readonly TimeSpan timeout;
  private readonly Timer timer;
  /// <summary>
  /// MinValue means no fire is pending; any other value is the moment the delayed On is due.
  /// </summary>
  private DateTimeOffset futureFireTime;
  private bool disposed;
  /// <summary>
  /// The event handed to DelayedFire; ResetTimer clears it.
  /// </summary>
  private ILighweightEventInfo eventInfoForDelayedFire;

  /// <summary>
  /// Имя
  /// </summary>
  public string Name { get; }
  
  /// <summary>
  /// Правила.
  /// </summary>
  public IRuleGroup RuleGroup { get; }

  /// <summary>
  /// Отложенное срабатывание (по истечении таймаута после <see cref="OnEvent"/>)
  /// </summary>
  public event Action<ILighweightEventInfo> DelayedFire;

  /// <summary>
  /// Текущее состояние
  /// </summary>
  public TriggerState CurrentState { get; private set; } = TriggerState.Undefined;
  
  /// <summary>
  /// Сколько осталось до срабатывания
  /// </summary>
  public TimeSpan TimeLeft {
    get
    {
      // With nothing pending, futureFireTime is MinValue and the difference is negative, so
      // InfiniteTimeSpan is returned; a fire due at 10:00:05 read at 10:00:02 gives 3 s.
      var value = futureFireTime - clock.Now;
      return value > TimeSpan.Zero
        ? value
        : Timeout.InfiniteTimeSpan;
    }
  }

  /// <summary>
  /// Срабатывание таймера отложенного срабатывания.
  /// </summary>
  private void OnDelayTimer(object a)
  {
    logger.LogInformation("Trigger {Name} ({Id}) [{DriverIdentifier}] OnDelayTimer", Name, id, driverIdentifier);
    // ShouldFireOnTimer claims the pending fire under the lock, so a reset that ran before this
    // callback stops the event.
    if (ShouldFireOnTimer()) {
      if (eventInfoForDelayedFire != null) {
        DelayedFire?.Invoke(eventInfoForDelayedFire);
      }
    }
  }
  
  /// <summary>
  /// Проверка, нужно ли срабатывать по таймеру.
  /// </summary>
  private bool ShouldFireOnTimer()
  {
    lock (lockObject)
    {
      // Any value other than MinValue means OnEvent armed a delay that has not been reset since.
      if (futureFireTime != DateTimeOffset.MinValue)
      {
        CurrentState = TriggerState.On;
        futureFireTime = DateTimeOffset.MinValue;
        return true;
      }
    }
    return false;
  }
  
  /// <summary>
  /// Нужно ли обновлять триггер?
  /// </summary>
  /// <returns></returns>
  private bool ShouldUpdateCurrentState()
  {
    //Если предыдущее состояние было уже On или было сохранено отложенное срабатывание,
    // то мы ничего не меняем, а просто возвращаем состояние, т.к. Update по таймеру
    // гарантированно произведет смену его состояния.
    return CurrentState != TriggerState.On && futureFireTime == DateTimeOffset.MinValue;
  }
  
  /// <summary>
  /// Произошло очередное событие и нужно определить состояние 
  /// </summary>
  public TriggerState OnEvent(ILighweightEventInfo eventInfo)
  {
    // The rule group decides On, Off or Undefined for this event; only On involves the timeout.
    var state = RuleGroup.State(eventInfo, ruleSuitabilityChecker);
    
    switch (state)
    {
      case RuleState.On:
        lock (lockObject)
        {
          // An On trigger or a pending delay keeps its state, so repeated On events do not restart
          // the delay.
          if (!ShouldUpdateCurrentState())
            return CurrentState;

          futureFireTime = CalculateFutureFireTime(eventInfo);
          var now = clock.Now;
          // The fire time has already passed, so the event counts as On only if it lasted until
          // then. Example: start 10:00:00, timeout 5 s, end 10:00:03 gives a fire time of
          // 10:00:05, later than the end, so Off; with end 10:00:07 it turns On.
          if (futureFireTime <= now)
          {
            var futureFireTimeEnd = CalculateFireTimeEnd(eventInfo, now);
            if (futureFireTime <= futureFireTimeEnd)
            {
              CurrentState = TriggerState.On;
              futureFireTime = DateTimeOffset.MinValue;
              logger.LogInformation(
                "Trigger {Name} ({Id}) [{DriverIdentifier}] On at {Now}. {EventInfo}", Name, id,
                driverIdentifier, now.ToString("O"),
                LogEventInfo(eventInfo));
            }
            else
            {
              CurrentState = TriggerState.Off;
            }
          }
          else
          {
            // A recorded event that ended before the fire time can never reach it, so it turns Off
            // without arming the timer.
            if (eventInfo is IRecordEventInfo
                {
                  EventEndTime: not null
                } recordEventInfo
                && recordEventInfo.EventEndTime < futureFireTime)
            {
              CurrentState = TriggerState.Off;
              return CurrentState;
            }

            eventInfoForDelayedFire = eventInfo;
            // The due time for the one-shot timer. The timer is null when the timeout is zero, and
            // the call is skipped then.
            var dueTime = futureFireTime - now;
            timer?.Change(dueTime, Timeout.InfiniteTimeSpan);
            CurrentState = TriggerState.Delayed;
            logger.LogInformation("Trigger {Name} ({Id}) [{DriverIdentifier}] delayed for {DueTimeTotalMilliseconds} ms at {Now}. {EventInfo}", 
              Name, id, driverIdentifier, dueTime.TotalMilliseconds, now.ToString("O"), LogEventInfo(eventInfo));
          }
          
          return CurrentState;
        }
      case RuleState.Off:
        lock (lockObject)
        {
          // Off cancels any pending delay, so a later timer callback finds MinValue and does not
          // fire.
          ResetTimer();
          return CurrentState = TriggerState.Off;
        }
      case RuleState.Undefined:
        lock (lockObject)
        {
          ResetTimer();
          return CurrentState = TriggerState.Undefined;
        }
    }

    // Reached only for RuleState values outside the three cases above.
    return CurrentState;
  }

  /// <summary>
  /// Сбрасывает таймер
  /// </summary>
  private void ResetTimer()
  {
    // No timer exists for a zero timeout, so this returns without touching the pending fields.
    if (timeout == TimeSpan.Zero) return;
    timer?.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
    futureFireTime = DateTimeOffset.MinValue;
    eventInfoForDelayedFire = null;
  }
  
  /// <summary>
  /// Рассчитывает будуще время срабатывания в рамках рассматриваемого интервала
  /// </summary>
  private DateTimeOffset CalculateFireTimeEnd(ILighweightEventInfo eventInfo, DateTimeOffset now)
  {
    // An event without an end time is treated as lasting until now.
    if (eventInfo is IRecordEventInfo recordEventInfo)
    {
      return recordEventInfo.EventEndTime ?? now;
    }

    return now;
  }

  /// <summary>
  /// Рассчитывает будуще время срабатывания в полном интервале таймаута
  /// </summary>
  private DateTimeOffset CalculateFutureFireTime(ILighweightEventInfo eventInfo)
  {
    // Recorded events count the timeout from their start, and other events count it from their
    // timestamp.
    if (eventInfo is IRecordEventInfo recordEventInfo)
    {
      return recordEventInfo.EventStartTime + timeout;
    }

    return eventInfo.TimeStamp + timeout;
  }
  
  protected virtual void Dispose(bool disposing)
  {
    if (!disposed)
    {
      if (disposing)
      {
        timer?.Dispose();
      }

      disposed = true;
    }
  }

  private string LogEventInfo(ILighweightEventInfo eventInfo)
  {
    string eventInfoStr;
    if(eventInfo is IServerStateEventInfo serverStateEventInfo)
    {
      eventInfoStr =
        $"\nDriverStateIdentifier = {serverStateEventInfo.DriverStateIdentifier},\n" +
        $"DriverIdentifier = {eventInfo.DriverIdentifier},\n" +
        $"EventStartTime = {eventInfo.TimeStamp:O},\n" +
        $"EventEndTime = null,\n" +
        $"Timeout = {timeout.TotalMilliseconds} ms";
    }
    else if(eventInfo is IRecordEventInfo recordEventInfo)
    {
      eventInfoStr =
        $"\nDriverStateIdentifier = null,\n" +
        $"DriverIdentifier = {eventInfo.DriverIdentifier},\n" +
        $"EventStartTime = {recordEventInfo.EventStartTime:O},\n" +
        $"EventEndTime = {recordEventInfo.EventEndTime?.ToString("O") ?? "null"},\n" +
        $"Timeout = {timeout.TotalMilliseconds} ms";
    }
    else
    {
      eventInfoStr = eventInfo.ToString();
    }

    return eventInfoStr;
  }

  public void Dispose()
  {
    // Не изменяйте этот код. Разместите код очистки в методе "Dispose(bool disposing)".
    Dispose(disposing: true);
    GC.SuppressFinalize(this);
  }
  
  public SignalTrigger(
    Guid driverIdentifier, long id, string name, IRuleGroup ruleGroup, TimeSpan timeout, 
    ILogger<SignalTrigger> logger,
    IRuleSuitabilityChecker ruleSuitabilityChecker,
    IDateTimeOffsetProvider clock)
  {
    // Rejects a null group as well as a group with no child rules.
    if (ruleGroup == null || ruleGroup.Children.Count == 0)
      throw new ArgumentException("SignalTriggerEntity must have RuleGroup");

    this.id = id;
    this.driverIdentifier = driverIdentifier;
    Name = name;
    RuleGroup = ruleGroup;
    this.timeout = timeout;

    lockObject = new object();
    futureFireTime = DateTimeOffset.MinValue;

    // Timer(callback) creates the timer unarmed. The timer is only created for a nonzero timeout.
    if (timeout != TimeSpan.Zero)
    {
      timer = new Timer(OnDelayTimer);
    }

    this.logger = logger;
    this.ruleSuitabilityChecker = ruleSuitabilityChecker;
    this.clock = clock;
  }
}
