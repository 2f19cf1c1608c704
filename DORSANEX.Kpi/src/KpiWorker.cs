using DORSANEX.Kpi.Services;

using Microsoft.Extensions.Hosting;

using System.Threading;
using System.Threading.Tasks;

namespace DORSANEX.Kpi;

/// <summary>
/// Implementation of background service that communicates with storages to prepare for KPI collecting
/// </summary>
public class KpiWorker(IConfigurationExecutionInitializer configurationService, IStorageOperationInitializer storageOperationService)
    : IHostedService
{
    /// <inheritdoc cref="IHostedService.StartAsync"/>
    public async Task StartAsync(CancellationToken cancellationToken)
    {
        // Configuration initialisation completes before storage initialisation starts; a failure
        // in the first means the second never runs.
        await configurationService.StartAsync(cancellationToken);
        await storageOperationService.StartAsync(cancellationToken);
    }

    /// <summary>
    /// Nothing is stopped here, so shutdown relies on the initialisers' own cancellation.
    /// </summary>
    public Task StopAsync(CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }
}
