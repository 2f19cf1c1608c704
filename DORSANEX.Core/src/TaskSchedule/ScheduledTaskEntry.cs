/*
 * Runs one daily task in a background loop. It works out the delay until the next RunAt on the
 * clock's current day or the day after, waits, runs the task, and repeats until the token is
 * cancelled.
 */
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DORSANEX.Core.TaskSchedule;

public class ScheduledTaskEntry(IDailyTask dailyTask, TimeOnly runAt, IDateTimeOffsetProvider clock, CancellationToken cancellationToken, ILogger logger)
{
    public string TaskName => dailyTask.GetType().Name;
    /// <summary>
    /// The returned task is not awaited, so the loop runs on its own and logs its own errors.
    /// </summary>
    public void Initialize() => RunAsync();
    private TimeSpan GetNextRunDueTime()
    {
        var now = clock.Now;
        var startOfDay = new DateTimeOffset(now.Year, now.Month, now.Day, 0, 0, 0, now.Offset);
        var nextRun = startOfDay.Add(runAt.ToTimeSpan());
        while (nextRun < now) nextRun = nextRun.AddDays(1);
        return nextRun - now;
    }

    private async Task RunAsync()
    {
        while (!cancellationToken.IsCancellationRequested)
        {
            var dueTime = GetNextRunDueTime();
            try
            {
                logger.LogDebug("Scheduling task {TaskName}, will run in '{TaskDueTime}'", TaskName, dueTime);
                await Task.Delay(dueTime, cancellationToken);
                await dailyTask.PerformAsync(cancellationToken);
            }
            catch (OperationCanceledException)
            {
                break;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error running task {TaskName}", TaskName);
            }
        }

    }
}
