/*
 * Adds a stored ClearSetting, enabled and filled from the defaults, for each default entity name
 * that has no setting yet. All of the work runs in one executor call. On any exception it logs the
 * error and retries after one minute, so StartAsync returns only after a successful pass or when
 * cancellation is requested. StopAsync does nothing.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;

#nullable disable

namespace DORSANEX.Core.Cleaning;

/// <summary>
///     Обработчик создания <see cref="ClearSetting" />
/// </summary>
public class DefaultClearSettingsInitializer : IHostedService
{
    private readonly IServiceCleaner serviceCleaner;
    private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;
    private readonly ILogger<DefaultClearSettingsInitializer> logger;

    /// <inheritdoc />
    public async Task StartAsync(CancellationToken cancellationToken)
    {
        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                dbContextExecutor.Execute(dbContext =>
                {
                    // Loading existing names into a hash set lets a restart skip entities that
                    // already have a setting instead of adding another one.
                    var existSettings = dbContext.Session.Query.All<ClearSetting>()
                        .Select(x => x.EntityName)
                        .ToHashSet();

                    foreach (var setting in serviceCleaner.GetDefaultSettings())
                    {
                        if (existSettings.Contains(setting.EntityName))
                            continue;

                        logger.LogDebug("Initializing clear setting for entity '{EntityName}'", setting.EntityName);

                        var clearSetting = new ClearSetting(dbContext.Session)
                        {
                            EntityName = setting.EntityName,
                            Days = setting.Days,
                            MaxRecordCount = setting.MaxRecordCount,
                            Enabled = true
                        };
                    }
                });

                // Leaves the retry loop after the first pass that completes without an exception.
                break;
            }
            catch (Exception e)
            {
                logger.LogError(e, "Failed to initialize clear settings:");
                // Because the delay is given the token, cancellation during the wait throws out of
                // the catch block and ends StartAsync with that exception.
                await Task.Delay(TimeSpan.FromMinutes(1), cancellationToken);
            }
        }
    }

    /// <inheritdoc />
    public Task StopAsync(CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }

    /// <inheritdoc />
    public DefaultClearSettingsInitializer(IServiceCleaner serviceCleaner,
        IInScopeExecutor<IDatabaseContext> dbContextExecutor,
        ILogger<DefaultClearSettingsInitializer> logger)
    {
        this.serviceCleaner = serviceCleaner;
        this.dbContextExecutor = dbContextExecutor;
        this.logger = logger;
    }
}
