/*
 * Runs the scheduled journal cleanup. It reads the enabled clearing settings inside a system
 * session, then clears each configured journal type up to its age limit, and finally logs the
 * collected results. PerformInternal does the work and returns the results, and Perform wraps it
 * with logging.
 */
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ClearJournalsTask : IScheduledTask
{
    private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
    private readonly IClearJournalService clearJournalService;
    private readonly ISystemSessionExecutor sessionExecutor;
    private readonly ILogger<ClearJournalsTask> logger;

    public void Perform()
    {
        var clearResults = PerformInternal();

        logger.LogInformation("Finished Journals cleaning. {details}", ClearResultRenderer.RenderForLogs(clearResults));
    }

    internal List<ClearResult> PerformInternal()
    {
        ClearJournalDto[] journals = Array.Empty<ClearJournalDto>();

        // The query runs inside the session executor's callback and is materialized there with
        // ToArray, while the loop below runs outside that callback.
        sessionExecutor.Execute(
            () =>
            {
                journals = Query.All<ClearJournalEntity>()
                    .Where(x => x.Enabled)
                    .Select(x => new ClearJournalDto(x.Days, x.Type, x.MaxRecordCount))
                    .ToArray();
            });

        var result = new List<ClearResult>();

        foreach (var (days, clearJournalType, maxRecordCount) in journals)
        {
            // The cut-off is now minus Days: for example, Days 30 at noon on the 31st gives noon
            // on the 1st, and Days 0 gives the current moment.
            var toDate = dateTimeOffsetProvider.Now.AddDays(-days);
            // A null MaxRecordCount is passed through unchanged, and each type's result is added
            // in the order the query returned the settings.
            var clearResult = clearJournalService.Clear(clearJournalType, toDate, maxRecordCount);

            result.Add(clearResult);
        }

        return result;
    }

    public ClearJournalsTask(
        IDateTimeOffsetProvider dateTimeOffsetProvider,
        IClearJournalService clearJournalService,
        ISystemSessionExecutor sessionExecutor,
        ILogger<ClearJournalsTask> logger)
    {
        this.dateTimeOffsetProvider = dateTimeOffsetProvider;
        this.clearJournalService = clearJournalService;
        this.sessionExecutor = sessionExecutor;
        this.logger = logger;
    }

    private readonly record struct ClearJournalDto(
        int Days,
        ClearJournalType Type,
        int? MaxRecordCount
    );
}
