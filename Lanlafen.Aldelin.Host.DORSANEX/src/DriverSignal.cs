/*
 * Turns incoming events and delayed trigger firings into a rate-limited Fired notification for one
 * driver. OnEvent runs every trigger against each event addressed to this driver, switching the
 * signal On when any trigger reports On and Off when none does; only the Off-to-On switch fires.
 * Delayed trigger firings also switch Off to On and fire. Both paths share CurrentState and
 * lastFireTime under lockObject and suppress a fire that falls within groupPeriod of the previous
 * one. Fired is raised after the lock is released.
 */
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.EventManager;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;


public class DriverSignal : IDisposable
{
    private readonly ILogger<DriverSignal> logger;
    private readonly IDateTimeOffsetProvider clock;


    private readonly List<SignalTrigger> triggers;
    private readonly TimeSpan groupPeriod;
    /// <summary>
    /// MinValue marks "no fire yet": IsOutsideGroupPeriod treats it as outside any period.
    /// </summary>
    private DateTimeOffset lastFireTime = DateTimeOffset.MinValue;
    private readonly object lockObject = new();
    private bool disposed;

    public DriverSignal(Guid driverIdentifier, TimeSpan groupPeriod, IEnumerable<SignalTrigger> triggers, ILogger<DriverSignal> logger, IDateTimeOffsetProvider clock)
    {
        DriverIdentifier = driverIdentifier;
        this.groupPeriod = groupPeriod;
        this.triggers = new();
        foreach (var trigger in triggers)
        {
            // Subscribed here and unsubscribed in Dispose, so each trigger's delayed firings reach
            // this signal until it is disposed.
            trigger.DelayedFire += OnDelayedTriggerFire;
            this.triggers.Add(trigger);
        }
        this.logger = logger;
        this.clock = clock;
    }

    public event Action<ILighweightEventInfo> Fired;

    public Guid DriverIdentifier { get; }
    public SignalState CurrentState { get; private set; } = SignalState.Off;
    public IEnumerable<SignalTrigger> Triggers => triggers;

    public void OnEvent(ILighweightEventInfo eventInfo)
    {
        bool needFire = false;
        lock (lockObject)
        {
            // If ShouldFireOnEvent returns false, the && skips the period check. When it returns
            // true, CurrentState is already On even if the period check then blocks the fire.
            needFire = ShouldFireOnEvent(eventInfo) && IsOutsideGroupPeriod(eventInfo.TimeStamp);
            if (needFire)
                lastFireTime = eventInfo.TimeStamp;
        }
        if (needFire)
        {
            // Handlers run outside the lock, so they do not block other callers of OnEvent or of
            // the delayed path.
            Fired?.Invoke(eventInfo);
        }
    }

    private void OnDelayedTriggerFire(ILighweightEventInfo eventInfo)
    {
        logger.LogInformation("DriverSignal {DriverIdentifier} OnDelayedTriggerFire. TimeStamp = {TimeStamp}", DriverIdentifier, eventInfo.TimeStamp);
        bool needFire = false;
        // The period check on this path uses the clock's current time, not the event's TimeStamp.
        DateTimeOffset time = clock.Now;
        lock (lockObject)
        {
            needFire = ShouldFireOnTrigger() && IsOutsideGroupPeriod(time);
            if (needFire)
                lastFireTime = time;
        }
        if (needFire)
        {
            Fired?.Invoke(eventInfo);
        }
    }

    private bool ShouldFireOnEvent(ILighweightEventInfo eventInfo)
    {
        if (eventInfo.DriverIdentifier != DriverIdentifier)
            return false;
        // ToArray makes every trigger's OnEvent run for each event, rather than stopping at the
        // first On as Any alone would.
        var triggerStates = triggers.Select(trigger => trigger.OnEvent(eventInfo)).ToArray();
        bool anyTriggerOn = triggerStates.Any(triggerState => triggerState == TriggerState.On);
        if (CurrentState == SignalState.On)
        {
            if (anyTriggerOn)
                return false;

            // Going Off never fires. lastFireTime is cleared only if the last fire is already more
            // than groupPeriod old.
            CurrentState = SignalState.Off;
            // Example with groupPeriod 10s and a fire at 0s: an Off at 15s clears lastFireTime. An
            // Off at 5s keeps it, so an On at 8s is still suppressed.
            if (IsOutsideGroupPeriod(eventInfo.TimeStamp))
                lastFireTime = DateTimeOffset.MinValue;
        }
        else
        {
            if (!anyTriggerOn)
                return false;

            CurrentState = SignalState.On;
            return true;
        }
        return false;
    }

    private bool ShouldFireOnTrigger()
    {
        if (CurrentState == SignalState.Off)
        {
            CurrentState = SignalState.On;
            return true;
        }
        return false;
    }

    private bool IsOutsideGroupPeriod(DateTimeOffset timestamp)
    {
        // The comparison is strict: with a fire at 0s and groupPeriod 10s, a timestamp of exactly
        // 10s is still inside the period.
        return lastFireTime == DateTimeOffset.MinValue || lastFireTime + groupPeriod < timestamp;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // Repeated Dispose calls return here without touching the triggers again.
        if (disposed)
        {
            return;
        }

        if (disposing)
        {
            foreach (var trigger in triggers)
            {
                trigger.DelayedFire -= OnDelayedTriggerFire;
                trigger.Dispose();
            }
        }
        disposed = true;
    }
}
