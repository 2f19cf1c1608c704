/*
 * Hosted service that resolves each registered daily task from the container and wraps it in a
 * ScheduledTaskEntry. All entries share one cancellation source; their loops start when the host
 * starts and are cancelled when it stops.
 */
using DORSANEX.Core.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DORSANEX.Core.TaskSchedule;
internal class TaskScheduleService : IHostedService
{
    private readonly ScheduledTaskEntry[] tasks;
    private readonly ILogger<IRuntimeService> logger;
    private readonly CancellationTokenSource cts = new();
    
    public TaskScheduleService(IEnumerable<DailyTaskWithRunAt> dailyTasks, IServiceProvider serviceProvider,  IDateTimeOffsetProvider clock, ILogger<IRuntimeService> logger)
    {
        // GetRequiredService throws if the type isn't registered, and the cast throws if the type
        // doesn't implement IDailyTask.
        tasks = dailyTasks.Select(task =>
            new ScheduledTaskEntry((IDailyTask)serviceProvider.GetRequiredService(task.TaskType), task.RunAt, clock, cts.Token, logger))
            .ToArray();
        this.logger = logger;
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        logger.LogInformation("Initializing tasks...");
        foreach (var task in tasks)
        {
            task.Initialize();
        }
        return Task.CompletedTask;
    }
    public async Task StopAsync(CancellationToken cancellationToken)
    {
        // StopAsync doesn't wait for running tasks, which only see the cancellation.
        await cts.CancelAsync();
    }
}
