/*
 * Runs one delayed callback per target object. Pending items are kept in a dictionary sorted by
 * due time and in a second map from target to item, and every change to them happens inside Sync
 * under one lock. ProcessTimeouts arms a background wait for the earliest due time and replaces
 * that wait only when an item is due sooner. When a wait ends, its task removes every item already
 * due, re-arms for the next one, and then runs the removed callbacks outside the lock. The clock
 * and the delay come from ITimeDependencies, so tests can supply their own.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX.Reports
{
    /// <summary>
    /// Позволяет диспетчеру запланировать некоторые действия с учетом определенных задержек t.
    /// </summary>
    public class TimeoutScheduler : IAsyncDisposable
    {
        private readonly ITimeDependencies timeDependencies;
        /// <summary>
        /// Keys are unique due times in ascending order, so Keys.First() is the earliest;
        /// AddTimeoutItem shifts any clashing time.
        /// </summary>
        private readonly SortedDictionary<DateTimeOffset, ScheduledItem> timeouts = new SortedDictionary<DateTimeOffset, ScheduledItem>();
        /// <summary>
        /// One entry per target object; registering the same target again replaces the map entry,
        /// and the older item is removed from the sorted set.
        /// </summary>
        private readonly Dictionary<object, ScheduledItem> objectTimeoutMap = new Dictionary<object, ScheduledItem>();
        /// <summary>
        /// Guards both collections and the three fields that describe the armed wait.
        /// </summary>
        private readonly object syncLock = new object();
        /// <summary>
        /// Due time of the currently armed wait, or null when none is recorded; ProcessTimeouts
        /// compares the earliest key against it.
        /// </summary>
        private DateTimeOffset? nextScheduledProcessing;
        private CancellationTokenSource? nextScheduledTimeoutCancellation;
        /// <summary>
        /// Holds only the most recently started task; DisposeAsync awaits it.
        /// </summary>
        private Task? nextScheduledProcessingTask;
        private readonly ILogger logger;

        /// <param name="logger"> Опциональная регистрация запланированных событий. </param>
        /// <param name="timeDependencies">
        /// Специальный объект для переопределения внешних свойств приложения, что позволит протестировать
        /// класс Scheduler.
        /// </param>
        public TimeoutScheduler(ITimeDependencies? timeDependencies = null, ILogger? logger = null)
        {
            this.timeDependencies = timeDependencies ?? new TimeDependencies();
            this.logger = logger ?? NullLogger.Instance;
        }

        /// <summary>
        /// Добавляет действие в расписание, которое выполняется с указанными интервалами и с определенным времеем ожидания.
        /// </summary>
        /// <param name="target">Объект, который запланирован для указанного действия</param>
        /// <param name="timeout">Задержка перед выполнением действия</param>
        /// <param name="onTimeout">Действие для запуска</param>
        public void RegisterTimeout(object target, TimeSpan timeout, Action<object> onTimeout)
        {
            Sync(() =>
            {
                // The due time is fixed here: registering at 10:00:00 with 5 seconds gives
                // 10:00:05, and the closure captures target for the callback.
                var scheduledItem = new ScheduledItem(
                    timeDependencies.Now + timeout,
                    target,
                    () => onTimeout(target));
                // ScheduledTime holds the key actually used, including any microsecond shift, so
                // this removal finds the old entry.
                if (objectTimeoutMap.TryGetValue(target, out var previousItem))
                    _ = timeouts.Remove(previousItem.ScheduledTime);
                AddTimeoutItem(scheduledItem);
                objectTimeoutMap[scheduledItem.Argument] = scheduledItem;
                // Re-arms only if this item is now the earliest and is due before the armed wait.
                ProcessTimeouts();
            });
        }

        /// <summary>
        /// Удаляет действие из расписания. 
        /// </summary>
        /// <param name="target">Объект, который запланирован для действия. <see cref="RegisterTimeout"/></param>
        public void CancelTimeout(object target)
        {
            Sync(() =>
            {
                // An unknown target is ignored. Removing the earliest item does not cancel the
                // armed wait; that wait later wakes, finds nothing due and re-arms for whatever
                // remains.
                if (objectTimeoutMap.TryGetValue(target, out var scheduledItem))
                {
                    _ = timeouts.Remove(scheduledItem.ScheduledTime);
                    _ = objectTimeoutMap.Remove(scheduledItem.Argument);
                    ProcessTimeouts();
                }
            });
        }

        /// <summary>
        /// Переносит действие на указанное расписание
        /// </summary>
        /// <param name="target">Объект, который запланирован для действия. <see cref="RegisterTimeout"/></param>
        /// <param name="timeout">Новая задержка перед выполнением действия</param>
        public bool ResetTimeout(object target, TimeSpan timeout)
        {
            var result = false;
            Sync(() =>
            {
                // Returns false for an unregistered target. The same item object is moved, so if
                // its new time is later, the armed wait still fires at the old time, finds nothing
                // due and re-arms.
                if (objectTimeoutMap.TryGetValue(target, out var scheduledItem))
                {
                    var scheduledTime = scheduledItem.ScheduledTime;
                    _ = timeouts.Remove(scheduledTime);
                    scheduledItem.ScheduledTime = (timeDependencies.Now + timeout);
                    AddTimeoutItem(scheduledItem);
                    result = true;
                    ProcessTimeouts();
                }
            });
            return result;
        }

        /// <inheritdoc cref="IAsyncDisposable"/>
        public async ValueTask DisposeAsync()
        {
            // Clearing under the lock and cancelling the delay makes the pending task wake and
            // find nothing to run.
            Sync(() =>
            {
                timeouts.Clear();
                objectTimeoutMap.Clear();
                UnscheduleTimeout();
            });
            // Awaited outside the lock, because the task enters Sync on another thread before it
            // finishes.
            if (nextScheduledProcessingTask != null)
                await nextScheduledProcessingTask;
        }

        private void AddTimeoutItem(ScheduledItem scheduledItem)
        {
            var scheduledTime = scheduledItem.ScheduledTime;
            // Keys must be unique, so two items due at 10:00:05 become 10:00:05 and
            // 10:00:05.000001. The chosen key is written back so that later removals by
            // ScheduledTime match it.
            while (timeouts.ContainsKey(scheduledTime))
                scheduledTime += TimeSpan.FromMicroseconds(1);
            timeouts.Add(scheduledTime, scheduledItem);
            scheduledItem.ScheduledTime = scheduledTime;
        }

        private void ProcessTimeouts()
        {
            // Callers hold the lock. An empty set only clears the recorded due time and does not
            // cancel an armed delay.
            if (timeouts.Any())
            {
                var nearestScheduledTime = timeouts.Keys.First();
                if (!nextScheduledProcessing.HasValue)
                    ScheduleTimeout(nearestScheduledTime);
                else if (nearestScheduledTime < nextScheduledProcessing.GetValueOrDefault())
                {
                    UnscheduleTimeout();
                    ScheduleTimeout(nearestScheduledTime);
                }
            }
            else
                nextScheduledProcessing = null;
        }

        private void ScheduleTimeout(DateTimeOffset nextTimeout)
        {
            nextScheduledTimeoutCancellation = new CancellationTokenSource();
            nextScheduledProcessing = nextTimeout;
            // A due time at or before now skips the delay, so the task processes at once.
            var delayDuration = nextTimeout - timeDependencies.Now;
            var delayTask = delayDuration > TimeSpan.Zero
                ? timeDependencies.DelayAsync(delayDuration, nextScheduledTimeoutCancellation.Token)
                : Task.CompletedTask;
            nextScheduledProcessingTask = Task.Run(async () =>
            {
                // A cancelled or failed delay still falls through to processing, so a replaced
                // wait also collects any items already due.
                try
                {
                    await delayTask;
                }
                catch (TaskCanceledException)
                {
                }
                catch (Exception ex)
                {
                    logger.LogError(ex, "Unexpected error in TimeoutScheduler: {Message}", ex.Message);
                }
                ScheduledItem[]? scheduledItems = null;
                Sync(() =>
                {
                    // Keys ascend, so TakeWhile stops at the first future time; the keys are
                    // copied before the dictionary is indexed and changed.
                    scheduledItems =
                        timeouts.Keys.TakeWhile(t => t <= timeDependencies.Now)
                            .ToArray()
                            .Select(t => timeouts[t])
                            .ToArray();
                    foreach (var scheduledTime in scheduledItems.Select(scheduledItem => scheduledItem.ScheduledTime))
                        _ = timeouts.Remove(scheduledTime);
                    foreach (var scheduledItem in scheduledItems)
                        _ = objectTimeoutMap.Remove(scheduledItem.Argument);
                    // Clearing the recorded time lets ProcessTimeouts arm a fresh wait for the
                    // next remaining item.
                    nextScheduledProcessing = null;
                    ProcessTimeouts();
                });
                // Callbacks run outside the lock, so a slow handler does not block other callers;
                // an exception in one handler is logged and the rest still run.
                foreach (var scheduledItem in scheduledItems ?? Enumerable.Empty<ScheduledItem>())
                    try
                    {
                        scheduledItem.Action();
                    }
                    catch (Exception ex)
                    {
                        logger.LogError(
                            ex,
                            "Timeout handler exception for {Argument}: {Message}",
                            scheduledItem.Argument,
                            ex.Message);
                    }
            });
        }

        private void Sync(Action action)
        {
            lock (syncLock)
                action();
        }

        private void UnscheduleTimeout()
        {
            // The task of the cancelled delay keeps going and still runs its processing step.
            nextScheduledTimeoutCancellation?.Cancel();
            nextScheduledProcessing = null;
            nextScheduledTimeoutCancellation = null;
        }

        [DebuggerDisplay("{ScheduledTime}, {Argument}")]
        private class ScheduledItem
        {
            /// <summary>
            /// Mutable because AddTimeoutItem and ResetTimeout rewrite it to match the item's
            /// current dictionary key.
            /// </summary>
            public DateTimeOffset ScheduledTime;
            public readonly object Argument;
            public readonly Action Action;

            public ScheduledItem(DateTimeOffset scheduledTime, object argument, Action action)
            {
                ScheduledTime = scheduledTime;
                Argument = argument;
                Action = action;
            }
        }
    }
}
