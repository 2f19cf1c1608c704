/*
 * Reacts to configuration add, update and delete events by forwarding them to the configuration
 * execution service. For add and update, the configuration is reloaded through repositories
 * resolved inside a scope from the in-scope executor. The stored model, not the event payload, is
 * then passed on. A delete event carries only the id, so it is forwarded directly. An added
 * configuration that is already stopped is not forwarded.
 */
namespace DORSANEX.Kpi.EventHandlers
{
  using System;
  using System.Linq;
  using System.Threading;
  using System.Threading.Tasks;
  using Core.DependencyInjection;
  using Core.EventHandling;
  using Core.EventHandling.Events;
  using Microsoft.Extensions.Logging;
  using Microsoft.Extensions.Logging.Abstractions;
  using Contracts;
  using Services;

  public class ConfigurationEventsHandler : IEventSubscriber<EntityIsAddedEvent<Configuration>>, IEventSubscriber<EntityIsDeletedEvent<Configuration>>, IEventSubscriber<EntityIsUpdatedEvent<Configuration>>
  {
    private readonly IConfigurationExecutionService configurationExecutionService;
    private readonly IInScopeExecutor<ConfigurationEventsHandlerRepositories> inScopeExecutor;
    private readonly ILogger logger;

    private Task DoWithActualModelAsync(long modelId, Func<Configuration, Task> action)
    {
      return this.inScopeExecutor.ExecuteAsync(async repositories =>
      {
        var model = repositories.ConfigurationRepository.Get(modelId);
        // Checks for any storage operation recorded for this configuration on its storage. Finding
        // one only logs a warning, and the action still runs.
        bool hasPendingStorageOperations = repositories.StorageOperationRepository.Get().Any(op => op.StorageId == model.StorageId && op.ConfigurationId == modelId);
        if (hasPendingStorageOperations)
        {
          this.logger.LogWarning("Context {contextId} can't be modified due to pending storage operations", modelId);
        }

        await action.Invoke(model);
      });
    }

    public async Task HandleAsync(EntityIsAddedEvent<Configuration> currentEvent, CancellationToken cancellationToken)
    {
      this.logger.LogInformation("Adding configuration event. Configuration id {id}", currentEvent.Data.Id);
      // A configuration created in the stopped state is not handed to the execution service.
      if (!currentEvent.Data.IsStopped)
      {
        await this.DoWithActualModelAsync(currentEvent.Data.Id, model =>
          this.configurationExecutionService.AddConfigurationAsync(model, false));
      }
    }

    public async Task HandleAsync(EntityIsDeletedEvent<Configuration> currentEvent, CancellationToken cancellationToken)
    {
      this.logger.LogInformation("Deleting configuration event. Configuration id {id}", currentEvent.Data);
      // Deletion events carry the configuration id itself rather than the configuration.
      long deletedId = currentEvent.Data;
      await this.configurationExecutionService.RemoveConfigurationAsync(deletedId, false);
    }

    public async Task HandleAsync(EntityIsUpdatedEvent<Configuration> currentEvent, CancellationToken cancellationToken)
    {
      this.logger.LogInformation("Updating configuration event. Configuration id {id}", currentEvent.Data.Id);
      await this.DoWithActualModelAsync(currentEvent.Data.Id, model => this.configurationExecutionService.UpdateConfigurationAsync(model));
    }

    public ConfigurationEventsHandler(IConfigurationExecutionService configurationExecutionService, IInScopeExecutor<ConfigurationEventsHandlerRepositories> inScopeExecutor, ILogger<ConfigurationEventsHandler> logger)
    {
      this.configurationExecutionService = configurationExecutionService;
      this.inScopeExecutor = inScopeExecutor;
      // A null logger is replaced with a no-op logger, so later logging calls need no null checks.
      this.logger = logger ?? NullLogger<ConfigurationEventsHandler>.Instance;
    }
  }
}
