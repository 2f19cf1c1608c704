using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Runs the waiting microservice synchronizations: the settings queued by id (new, changed or
    /// failed ones) and the addresses queued when a microservice answers with another version.
    /// </summary>
    public class DelayedMicroserviceSynchronizationService : BackgroundService
    {
        private readonly DelayedMicroserviceSynchronizationTasks tasks;
        private readonly DelayedMicroserviceSynchronizationOptions options;
        private readonly IInScopeExecutor<IMicroserviceSettingSyncService> syncExecutor;
        private readonly IInScopeExecutor<IMicroserviceSettingsRepository> repositoryExecutor;
        private readonly ILogger logger;

        public DelayedMicroserviceSynchronizationService(DelayedMicroserviceSynchronizationTasks tasks,
            DelayedMicroserviceSynchronizationOptions options,
            IInScopeExecutor<IMicroserviceSettingSyncService> syncExecutor,
            IInScopeExecutor<IMicroserviceSettingsRepository> repositoryExecutor,
            ILogger<DelayedMicroserviceSynchronizationService> logger)
        {
            this.tasks = tasks;
            this.options = options;
            this.syncExecutor = syncExecutor;
            this.repositoryExecutor = repositoryExecutor;
            this.logger = logger;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            while (!stoppingToken.IsCancellationRequested) {
                try {
                    await Task.Delay(options.Period, stoppingToken);
                }
                catch (OperationCanceledException) {
                    return;
                }
                QueueByUri();
                foreach (var id in tasks.ForSyncById.Keys.ToArray()) {
                    try {
                        await syncExecutor.ExecuteAsync(service => service.SynchronizeAsync(id));
                    }
                    catch (Exception exception) {
                        logger.LogWarning(exception, "Unable to synchronize microservice setting {id}", id);
                    }
                }
            }
        }

        /// <summary>
        /// Turns each queued address into the ids of the settings at that address.
        /// </summary>
        private void QueueByUri()
        {
            var uris = tasks.ForSyncByUri.Keys.ToArray();
            if (uris.Length == 0)
                return;
            try {
                var settings = repositoryExecutor.ExecuteRead(repository => repository.Get().ToArray());
                foreach (var uri in uris) {
                    tasks.ForSyncByUri.TryRemove(uri, out _);
                    foreach (var setting in settings.Where(x => x.AsUri().GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped) == uri))
                        tasks.ForSyncById.TryAdd(setting.Id, true);
                }
            }
            catch (Exception exception) {
                logger.LogWarning(exception, "Unable to read microservice settings");
            }
        }
    }
}
