/*
 * Runs one scheduled task type every day at a fixed time of day. Starting the runtime sets a
 * one-shot timer for the next due time. When the timer fires, the task is resolved in a fresh DI
 * scope, performed, timed and logged, and a new timer is set while the runtime is still started.
 * Stopping disposes the timer. A task type that is missing from the daily times table is never
 * scheduled.
 */
using DORSANEX.Core;
using DORSANEX.Core.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Diagnostics;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class TaskRunService<T>: RuntimeBase where T : IScheduledTask
{
    private readonly IServiceScopeFactory scopeFactory;
    private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
    private readonly ILogger logger;
    /// <summary>
    /// This field is replaced on each scheduling and holds only the pending one-shot timer.
    /// </summary>
    private Timer? timer;

    /// <summary>
    /// Daily task run timespans
    /// </summary>
    private readonly Dictionary<Type, TimeSpan> dailyTaskRunTimes = new()
    {
        { typeof(ClearDeletedUserEntitiesTask), new TimeSpan(2, 0, 0) },
        { typeof(ClearIndicatorsTask), new TimeSpan(2, 30, 0) },
        { typeof(ClearJournalsTask), new TimeSpan(3, 0, 0) },
    };

    public TaskRunService(IServiceScopeFactory scopeFactory, IDateTimeOffsetProvider dateTimeOffsetProvider, ILogger<TaskRunService<T>> logger)
    {
        this.scopeFactory = scopeFactory;
        this.dateTimeOffsetProvider = dateTimeOffsetProvider;
        this.logger = logger;
    }

    private void ScheduleNextRun()
    {
        if (!TryGetDueTime(out var dueTime) || !dueTime.HasValue)
        {
            logger.LogWarning("Cancelled {typeName} task because of undefined next due time", typeof(T).FullName);
            return;
        }
        
        // An infinite period makes the timer fire only once, and RunTask then schedules the
        // following run.
        timer = new Timer(RunTask, null, dueTime.Value, Timeout.InfiniteTimeSpan);
    }

    private void RunTask(object? state)
    {
        var stopWatch = new Stopwatch();
        // Exceptions are caught and logged, so a failing run still reaches the rescheduling below.
        try
        {
            // Each run gets its own scope, so the scoped services the task uses are disposed when
            // the run ends.
            using (var scope = scopeFactory.CreateScope())
            {
                var task = scope.ServiceProvider.GetRequiredService<T>();
                stopWatch.Start();
                task.Perform();
                stopWatch.Stop();
            }

            logger.LogInformation("Performed {typeName} task in {elapsed}ms", typeof(T).FullName, stopWatch.ElapsedMilliseconds);
        }
        catch (Exception ex)
        {
            stopWatch.Stop();
            logger.LogError(ex, "Exception occurred in {typeName} task after {elapsed}ms", typeof(T).FullName, stopWatch.ElapsedMilliseconds);
        }

        if (State == RuntimeState.Started)
            ScheduleNextRun();
    }

    protected override void InnerStart()
    {
        base.InnerStart();
        ScheduleNextRun();
    }

    protected override void InnerStop()
    {
        timer?.Dispose();
        timer = null;
        base.InnerStop();
    }

    /// <summary>
    /// Returns timespan to waiting by startTime, that TimeSpan == time - now.
    /// </summary>
    private TimeSpan GetDailyTaskDueTime(TimeSpan dayTimeToRun)
    {
        var now = dateTimeOffsetProvider.Now;
        // This is today's midnight in the provider's offset plus the configured time: for example,
        // now 14:00 +03:00 with 3:00 gives today 03:00 +03:00.
        var timeToRun = new DateTimeOffset(now.Year, now.Month, now.Day, 0, 0, 0, now.Offset).Add(dayTimeToRun);

        // In the example, 03:00 has already passed in UTC, so it moves to tomorrow 03:00, which
        // gives a due time of 13 hours; the loop adds whole days only.
        while (timeToRun.ToUniversalTime() <= dateTimeOffsetProvider.UtcNow)
        {
            timeToRun = timeToRun.AddDays(1);
        }

        var timeSpan = timeToRun.ToUniversalTime().Subtract(dateTimeOffsetProvider.UtcNow);

        // UtcNow is read again after the loop, so the span could fall below zero, and it is
        // clamped.
        if (timeSpan < TimeSpan.Zero)
            timeSpan = TimeSpan.Zero;
        return timeSpan;
    }

    private bool TryGetDueTime(out TimeSpan? dueTime)
    {
        try
        {
            // A type without an entry throws here, and the catch logs the exception and reports no
            // due time.
            if (!dailyTaskRunTimes.TryGetValue(typeof(T), out var dayTimeSpan))
            {
                throw new Exception("Failed to identify " + typeof(T).FullName + " task due time");
            }

            dueTime = GetDailyTaskDueTime(dayTimeSpan);
            return true;
        }
        catch (Exception ex)
        {
            logger.LogError(ex, string.Empty);
        }
        dueTime = null;
        return false;
    }
}
