/*
 * Keeps one running ConfigurationRuntime per configuration id, starting the eligible stored
 * configurations at startup and adding, removing, suspending, resuming or updating single
 * configurations on request. Each public entry point runs its work through ExecuteSafeAsync on a
 * semaphore created with a single slot, which guards the runtime dictionary and the paused-id set.
 * Startup reads configurations inside a scoped dependency context under a database retry policy
 * and starts them through the same add path that callers use. Removal always invokes the stop
 * callback, so SetOnConfigurationStop has to be called before any removal or stopping update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Runtime;
using DORSANEX.Kpi.Runtime.Dataflow;
using DORSANEX.Kpi.Runtime.Dataflow.Primitives;
using DORSANEX.Kpi.Runtime.ErrorHandling;
using DORSANEX.Kpi.Util;
using Microsoft.Extensions.Logging;

namespace DORSANEX.Kpi.Services;

/// <summary>
/// The repositories that inScopeExecutor hands to each scoped execution, used only by the startup
/// load.
/// </summary>
public record ConfigurationExecutionServiceDependencies(
    IReadRepository<Contracts.Configuration> ConfigurationRepository,
    IReadRepository<StorageOperation> StorageOperationsRepository);

public class ConfigurationExecutionService
    : IConfigurationExecutionInitializer, IConfigurationExecutionService
{
    private readonly IValuesServiceResolver repositoryAccessPropsFactory;
    private readonly ILoggerFactory loggerFactory;
    private readonly KpiConfigurationBuilder kpiConfigurationBuilder;
    private readonly ILogger<ConfigurationExecutionService> logger;
    private readonly IBasicValuesApi apiSource;
    private readonly IInScopeExecutor<ConfigurationExecutionServiceDependencies> inScopeExecutor;
    /// <summary>
    /// One slot only, so ExecuteSafeAsync lets a single add, remove, update or startup operation at
    /// a time work on the two collections below.
    /// </summary>
    private readonly SemaphoreSlim semaphore = new(1, 1);
    private readonly Dictionary<long, ConfigurationRuntime> configIdToRuntime = new();
    /// <summary>
    /// Ids suspended by a remove with pause set; adds for these ids are ignored until an add passes
    /// resumePaused.
    /// </summary>
    private readonly HashSet<long> pausedConfigurationIds = new();
    /// <summary>
    /// Holds the background startup load; once it is set, later StartAsync calls start no second
    /// load.
    /// </summary>
    private Task? startTask;
    /// <summary>
    /// Receives the configuration id on every removal request, whether or not a runtime was running
    /// for it.
    /// </summary>
    private Action<long>? onConfigurationStop;

    public ConfigurationExecutionService(IValuesServiceResolver repositoryAccessPropsFactory,
        IBasicValuesApi dorsanexApi,
        IInScopeExecutor<ConfigurationExecutionServiceDependencies> inScopeExecutor,
        ILoggerFactory loggerFactory,
        KpiConfigurationBuilder kpiConfigurationBuilder)
    {
        this.repositoryAccessPropsFactory = repositoryAccessPropsFactory;
        this.loggerFactory = loggerFactory;
        this.kpiConfigurationBuilder = kpiConfigurationBuilder;
        this.logger = loggerFactory.CreateLogger<ConfigurationExecutionService>();
        apiSource = dorsanexApi;
        this.inScopeExecutor = inScopeExecutor;
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        // The load is queued on the thread pool and StartAsync completes at once, so callers do
        // not wait for configurations to start.
        if (startTask is null)
            startTask = Task.Run(() => ExecuteSafeAsync(() => StartAsyncUnsafeAsync(cancellationToken)), cancellationToken);
        return Task.CompletedTask;
    }
    public Task AddConfigurationAsync(Contracts.Configuration configuration, bool resumePaused = false)
        => ExecuteSafeAsync(() => AddConfigurationUnsafeAsync(configuration, resumePaused));
    public Task RemoveConfigurationAsync(long configurationId, bool pause = false)
        => ExecuteSafeAsync(() => RemoveConfigurationUnsafeAsync(configurationId, pause));
    public Task UpdateConfigurationAsync(Contracts.Configuration configuration)
        => ExecuteSafeAsync(() => UpdateConfigurationUnsafeAsync(configuration));

    public void SetOnConfigurationStop(Action<long> action) => onConfigurationStop = action;

    private async Task StartAsyncUnsafeAsync(CancellationToken cancellationToken)
    {
        RetryPolicy<bool> policy = ErrorPolicies.BuildDatabaseRetryPolicy(logger);
        await policy.ExecuteAsync(async () =>
        {
            await inScopeExecutor.ExecuteAsync(async dependencies =>
            {
                IReadRepository<Contracts.Configuration> repository = dependencies.ConfigurationRepository;
                var storageOperationsRepository = dependencies.StorageOperationsRepository;
                if (cancellationToken.IsCancellationRequested)
                    return;

                // Keeps configurations marked to run on startup that are not stopped and have no
                // storage operation recorded for the same storage and configuration id.
                Contracts.Configuration[] configurations = repository.Get()
                    .Where(c => c.RunOnStartup && !c.IsStopped
                        && !storageOperationsRepository.Get()
                            .Any(op => op.StorageId == c.StorageId && op.ConfigurationId == c.Id))
                    .ToArray();

                IEnumerable<StorageOperation> ops = StorageOperationPolicies
                    .GetOpsToRun(storageOperationsRepository, this.logger);

                foreach (Contracts.Configuration config in configurations)
                {
                    // A configuration is skipped if any pending storage operation suspends its
                    // context.
                    bool shouldSkip = ops
                        .Any(op => StorageOperationPolicies
                            .OperationShouldSuspendContext(op, config));
                    // The unguarded variant is called because this code already runs inside
                    // ExecuteSafeAsync.
                    if (!shouldSkip)
                        await AddConfigurationUnsafeAsync(config, false);
                }
            });
            // The value only satisfies the retry policy's result type.
            return true;
        });
    }

    private async Task AddConfigurationUnsafeAsync(Contracts.Configuration configuration, bool resumePaused)
    {
        // Resuming clears the suspension before the normal start path; without resumePaused a
        // suspended id ends the call here.
        if (resumePaused)
        {
            if (pausedConfigurationIds.Remove(configuration.Id))
                this.logger.LogInformation("Configuration {id} is unsuspended.", configuration.Id);
        }
        else if (pausedConfigurationIds.Contains(configuration.Id))
        {
            this.logger.LogInformation("Configuration {id} is suspended. Ignoring attempt to run it.",
                configuration.Id);
            return;
        }

        // Stopped configurations never get a runtime.
        if (configuration.IsStopped)
            return;

        KpiConfiguration config = await kpiConfigurationBuilder.BuildFromDtoAsync(configuration);
        KpiConfigurationIdentityMapper mapper = CreateMapper(configuration, config);
        // The API source wraps the shared API in an error policy built for this configuration, and
        // the data source props factory is handed the built configuration and its identity mapper.
        ConfigurationRuntime runtime = new(config,
                new ApiSource(new ErrorHandlingBasicValuesApi(
                    apiSource, ErrorPolicies.BuildApiErrorPolicy(
                        loggerFactory.CreateLogger<ErrorHandlingBasicValuesApi>(), configuration)),
                    CancellationToken.None) { Logger = loggerFactory.CreateLogger <ApiSource > () },
            token => repositoryAccessPropsFactory.CreateDataSourceProps(config, mapper, token))
        { LoggerFactory = loggerFactory };
        // The runtime is built before this check, so a duplicate start discards the new runtime
        // and keeps the running one.
        if (configIdToRuntime.ContainsKey(configuration.Id))
        {
            this.logger.LogWarning("Configuration {id} is attempted to be started twice", configuration.Id);
            return;
        }
        configIdToRuntime[configuration.Id] = runtime;

        // Equipment is added one id at a time, each awaited before the next.
        long[] equipmentIds = configuration.Equipment.Select(v => v.Id).ToArray();
        foreach (long id in equipmentIds)
            await runtime.AddEquipmentAsync(id);
    }

    private async Task RemoveConfigurationUnsafeAsync(long configurationId, bool pause)
    {
        // The suspension is recorded even if nothing is running, so a later plain add of this id
        // is refused.
        if (pause)
        {
            this.pausedConfigurationIds.Add(configurationId);
            this.logger.LogInformation("Configuration {id} is suspended.", configurationId);
        }
        if (configIdToRuntime.TryGetValue(configurationId, out ConfigurationRuntime? runtime))
        {
            await runtime.TerminateAsync();
            // The callback runs after the runtime terminates and before its entry is removed.
            onConfigurationStop!.Invoke(configurationId);
            configIdToRuntime.Remove(configurationId);
        }
        else
        {
            this.logger.LogInformation("Configuration id={id} requested to remove was not running", configurationId);
            onConfigurationStop!.Invoke(configurationId);
        }
    }

    private async Task UpdateConfigurationUnsafeAsync(Contracts.Configuration data)
    {
        // Stopped and running removes without pausing; not stopped and not running starts it,
        // which is still refused if the id is paused; running and not stopped adjusts equipment to
        // the new list; stopped and not running does nothing.
        bool isCurrent = configIdToRuntime.ContainsKey(data.Id);
        if (data.IsStopped && isCurrent)
        {
            await RemoveConfigurationUnsafeAsync(data.Id, pause: false);
        }
        else if (!data.IsStopped && !isCurrent)
        {
            await AddConfigurationUnsafeAsync(data, resumePaused: false);
        }
        else if (isCurrent)
        {
            ConfigurationRuntime runtime = configIdToRuntime[data.Id];
            await runtime.AdjustEquipmentAsync(data.Equipment.Select(v => v.Id));
        }
    }

    private Task ExecuteSafeAsync(Func<Task> func) => semaphore.ExecuteSafeAsync(func);

    /// <summary>
    /// Links each built value to its DTO id by name: a DTO basic value named Temp with id 7 makes
    /// the built value named Temp map to 7. Duplicate DTO names throw while the name tables are
    /// built, and a built value whose name has no DTO entry throws while the maps are built, since
    /// ToDictionary runs eagerly.
    /// </summary>
    private static KpiConfigurationIdentityMapper CreateMapper(
        Contracts.Configuration configuration, KpiConfiguration config)
    {
        Dictionary<string, long> nameToIdBv =
            configuration.BasicValues.ToDictionary(bv => bv.Name, bv => bv.Id);
        Dictionary<string, long> nameToIdDv =
            configuration.DerivedValues.ToDictionary(dv => dv.Name, dv => dv.Id);
        var mapBv = config.BasicValues
            .ToDictionary(
                v => v,
                v => nameToIdBv[v.Name]);
        var mapDv = config.DerivedValues
            .ToDictionary(
                v => v,
                v => nameToIdDv[v.Name]);
        return new KpiConfigurationIdentityMapper
        {
            GetBasicValueIdentity = v => mapBv[v],
            GetDerivedValueIdentity = v => mapDv[v],
            ConfigurationIdentity = configuration.Id
        };
    }
}
