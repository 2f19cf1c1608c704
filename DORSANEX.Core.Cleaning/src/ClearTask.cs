/*
 * Daily task that cleans each enabled setting and logs one summary with a line per result. The
 * cleaning runs synchronously inside PerformAsync, which then returns an already completed task.
 */
using DORSANEX.Core.TaskSchedule;
using Microsoft.Extensions.Logging;

namespace DORSANEX.Core.Cleaning;

public class ClearTask : IDailyTask
{
    private readonly IClearService clearService;
    private readonly ILogger<ClearTask> logger;

    public Task PerformAsync(CancellationToken cancellationToken = default)
    {
        var results = clearService.ClearAll();
        logger.LogInformation("Finished cleaning. {details}", ClearResultRenderer.RenderForLogs(results));
        return Task.CompletedTask;
    }

    public ClearTask(IClearService clearService, ILogger<ClearTask> logger)
    {
        this.clearService = clearService;
        this.logger = logger;
    }
}
