/*
 * Tracks the current shift and break state of every schedule and publishes schedule events to
 * subscribers through one Rx subject. Create, update and remove notifications publish their event,
 * then refresh or drop that schedule's cached state and rearm the timer. The timer waits for the
 * earliest End among the cached states. It then recomputes and publishes the state of every
 * schedule ending at that moment, and rearms itself. InnerStart fills the cache with all schedules
 * before arming the first wait.
 */
using Microsoft.Extensions.Logging;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DORSANEX.Core;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Сервис оповещения подписчиков о событиях расписаний.
/// </summary>
public class ScheduleNotifier : RuntimeBase, IScheduleNotifier, IScheduleObservable
{
    private readonly Subject<ScheduleEvent> subject = new();
    /// <summary>
    /// Last computed state per schedule id. Every access locks on this dictionary because timer
    /// continuations and notification calls can run on different threads.
    /// </summary>
    private readonly Dictionary<long, ScheduleState> scheduleStatusDictionary = new();
    private readonly IDateTimeOffsetProvider clock;
    private readonly IInScopeExecutor<ScheduleStateProvider> scheduleStatusProvider;
    private readonly ILogger<ScheduleNotifier> logger;
    /// <summary>
    /// Token of the pending wait. RestartWaiting cancels it and swaps in a new source, so an
    /// earlier wait still in Task.Delay ends without publishing.
    /// </summary>
    private CancellationTokenSource cts = new();

    public ScheduleNotifier(
        IDateTimeOffsetProvider clock,
        IInScopeExecutor<ScheduleStateProvider> scheduleStatusProvider,
        ILogger<ScheduleNotifier> logger)
    {
        this.clock = clock;
        this.scheduleStatusProvider = scheduleStatusProvider;
        this.logger = logger;
    }

    /// <summary>
    /// States are recomputed at the wake-up moment rather than at clock.Now, so the lookup lands
    /// exactly on the boundary. For example, a state ending at 12:00 is reread at 12:00, and a
    /// segment starting at 12:00 is found. Events are published before the cache is updated.
    /// </summary>
    private void NotifyScheduleStateChanged(DateTimeOffset timestamp, IReadOnlyList<long> scheduleIds)
    {
        var newStates = scheduleStatusProvider.ExecuteRead(s =>
            scheduleIds
                .Select(x => s.GetCurrentScheduleState(x, timestamp))
                .ToArray());
        foreach (var state in newStates)
        {
            var newEvent = new ScheduleStateChangedEvent {
                ScheduleId = state.ScheduleId,
                Timestamp = timestamp,
                Shift = state.Shift,
                Break = state.Break,
            };
            subject.OnNext(newEvent);
        }

        lock (scheduleStatusDictionary)
        {
            foreach (var state in newStates)
                scheduleStatusDictionary[state.ScheduleId] = state;
        }
    }

    private async Task WaitAsync(
        DateTimeOffset dueTime,
        IReadOnlyList<long> scheduleIds,
        CancellationToken cancellationToken)
    {
        // A due time at or before now is handled without Task.Delay, which rejects negative spans
        // other than the infinite one.
        var delay = dueTime - clock.Now;
        if (delay <= TimeSpan.Zero)
        {
            // Yielding makes the notification and the next RestartWaiting run after the caller of
            // RestartWaiting has returned, instead of recursing on its stack.
            await Task.Yield();
            logger.LogDebug("End waiting until {DueTime}.", dueTime);
            NotifyScheduleStateChanged(dueTime, scheduleIds);
            RestartWaiting();
            return;
        }

        try
        {
            logger.LogDebug("Start waiting until {DueTime}.", dueTime);
            // Cancellation here means a newer RestartWaiting replaced this wait, so the catch
            // returns without publishing anything.
            await Task.Delay(delay, cancellationToken);
        }
        catch (TaskCanceledException)
        {
            logger.LogDebug("Wait until {DueTime} cancelled.", dueTime);
            return;
        }

        logger.LogDebug("End waiting until {DueTime}.", dueTime);
        NotifyScheduleStateChanged(dueTime, scheduleIds);
        RestartWaiting();
    }

    private void RestartWaiting()
    {
        // Cancelling first stops the previous wait if it is still inside Task.Delay.
        cts.Cancel();
        cts = new();

        ScheduleState[] data;
        lock (scheduleStatusDictionary)
            data = scheduleStatusDictionary.Values.ToArray();
        // With no cached schedules nothing is armed until a later notification restarts waiting.
        if (data.Length == 0) return;

        var dueTime = data.Min(x => x.End);
        // The minimum is MaxValue only when every schedule is between shifts with no later shift,
        // so there is no change to wait for.
        if (dueTime == DateTimeOffset.MaxValue) return;
        // Schedules sharing the earliest End are refreshed together: two schedules both ending at
        // 17:00 give one wait and two events.
        var scheduleIds = data
            .Where(x => x.End == dueTime)
            .Select(x => x.ScheduleId)
            .ToArray();

        // The task is not awaited; cancelling cts.Token is the only way to stop it.
        _ = WaitAsync(dueTime, scheduleIds, cts.Token);
    }

    /// <summary>
    /// Delivers only events of type T. Handler exceptions are logged and kept from reaching the
    /// code that raised the event.
    /// </summary>
    public IDisposable Subscribe<T>(Action<T> action)
        where T : ScheduleEvent
    {
        return subject
            .Where(x => x is T)
            .Subscribe(x => {
                try {
                    action((T) x);
                }
                catch (Exception ex) {
                    logger.LogError(ex, "Error notifying subscriber:");
                }
            });
    }

    public void NotifyScheduleCreated(long scheduleId)
    {
        var newEvent = new ScheduleCreatedEvent {
            ScheduleId = scheduleId,
            Timestamp = clock.Now,
        };
        subject.OnNext(newEvent);

        lock (scheduleStatusDictionary)
        {
            var newState = scheduleStatusProvider.ExecuteRead(s => s.GetCurrentScheduleState(scheduleId, clock.Now));
            scheduleStatusDictionary[scheduleId] = newState;
        }
        RestartWaiting();
    }

    public void NotifyScheduleUpdated(long scheduleId)
    {
        var newEvent = new ScheduleUpdatedEvent {
            ScheduleId = scheduleId,
            Timestamp = clock.Now,
        };
        subject.OnNext(newEvent);

        lock (scheduleStatusDictionary)
        {
            var newState = scheduleStatusProvider.ExecuteRead(s => s.GetCurrentScheduleState(scheduleId, clock.Now));
            scheduleStatusDictionary[scheduleId] = newState;
        }
        RestartWaiting();
    }

    public void NotifyScheduleRemoved(long scheduleId, long ownerId)
    {
        var newEvent = new ScheduleRemovedEvent {
            ScheduleId = scheduleId,
            Timestamp = clock.Now,
            OwnerId = ownerId,
        };
        subject.OnNext(newEvent);

        // Dropping the state stops the timer from waking for this schedule.
        lock (scheduleStatusDictionary)
            scheduleStatusDictionary.Remove(scheduleId);
        RestartWaiting();
    }

    protected override void InnerStart()
    {
        base.InnerStart();
        // All states are computed at one shared moment before the first wait is armed from them.
        scheduleStatusProvider.Execute(provider => {
            lock (scheduleStatusDictionary) {
                var now = clock.Now;
                foreach (var state in provider.GetAllSchedulesStates(now))
                    scheduleStatusDictionary[state.Key] = state.Value;
            }
        });
        RestartWaiting();
    }

    protected override void InnerStop()
    {
        base.InnerStop();
    }
}
