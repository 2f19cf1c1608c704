/*
 * Runs cleans for the entities named in cleaning settings and records their outcomes. A run by id
 * reads the setting through a scoped read repository, then calls the name-based run. That run
 * checks the status service for an overlapping clean, passes the work to the service cleaner, and
 * stores a result whether the cleaner succeeds or throws. ClearAll does this in turn for each
 * enabled setting.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;

namespace DORSANEX.Core.Cleaning;

public class ClearService : IClearService
{
    private readonly IInScopeExecutor<IReadRepository<ClearSettingViewModel>> repositoryExecutor;
    private readonly IDateTimeOffsetProvider clock;
    private readonly IServiceCleaner serviceCleaner;
    private readonly ICleaningStatusService cleaningStatusService;
    private readonly ILogger<ClearService> logger;

    public ClearResult Clear(string entityName, int maxDays, int? maxRecords)
    {
        // A rejected call returns a failed result without touching the status service, so the
        // running clean's flag and the last stored result stay as they were.
        if (this.cleaningStatusService.IsClearInProgress(entityName))
        {
            return new ClearResult
            {
                Name = entityName,
                IsSuccess = false,
                Message = "Clear already in progress",
                Timestamp = clock.Now
            };
        }

        this.cleaningStatusService.CleaningStarted(entityName);

        // Example: with maxDays 30 and Now at noon on some day, the value is noon thirty days
        // earlier. It goes to the service cleaner together with maxRecords.
        var minDateTime = clock.Now.AddDays(-maxDays);

        try
        {
            logger.LogInformation("Cleaning entity '{EntityName}', maxDays={MaxDays}, maxRecords={MaxRecords}",
                entityName, maxDays, maxRecords);

            int totalRowsRemoved = serviceCleaner.Clear(entityName, minDateTime, maxRecords);

            logger.LogInformation("Total rows removed: {TotalRowsRemoved}.", totalRowsRemoved);

            var clearResult = new ClearResult
            {
                IsSuccess = true,
                Message = "",
                Name = entityName,
                RemovedItemsCount = totalRowsRemoved,
                Timestamp = clock.Now
            };

            this.cleaningStatusService.CleaningCompleted(entityName, clearResult);
            return clearResult;
        }
        catch (Exception ex)
        {
            // The exception becomes a failed result that carries its message. CleaningCompleted
            // still runs here, so the running flag is cleared and later cleans of this entity are
            // not rejected.
            logger.LogError(ex, "Error cleaning entity '{EntityName}'",
                entityName);

            var clearResult = new ClearResult
            {
                Name = entityName,
                IsSuccess = false,
                Message = ex.Message,
                Timestamp = clock.Now
            };

            this.cleaningStatusService.CleaningCompleted(entityName, clearResult);
            return clearResult;
        }
    }

    public ClearResult Clear(long id)
    {
        var viewModel = repositoryExecutor.ExecuteRead(repository => repository.Get(id));
        return Clear(viewModel.EntityName, viewModel.Days, viewModel.MaxRecordCount);
    }

    public IReadOnlyCollection<ClearResult> ClearAll() 
    {
        var clearResults = new List<ClearResult>();
        // Only ids are read here. Each Clear(id) reads its setting again in its own scope, and the
        // settings run one after another in the order returned.
        var settingsToClear = repositoryExecutor.ExecuteRead(r => r.Get()
            .Where(x => x.Enabled)
            .Select(x => x.Id).ToArray());

        foreach (var setting in settingsToClear)
        {
            clearResults.Add(Clear(setting));
        }

        return clearResults;
    }

    public ClearService(
        IInScopeExecutor<IReadRepository<ClearSettingViewModel>> repositoryExecutor,
        IDateTimeOffsetProvider clock,
        IServiceCleaner serviceCleaner,
        ICleaningStatusService cleaningStatusService,
        ILogger<ClearService> logger)
    {
        this.repositoryExecutor = repositoryExecutor;
        this.clock = clock;
        this.serviceCleaner = serviceCleaner;
        this.cleaningStatusService = cleaningStatusService;
        this.logger = logger;
    }
}
