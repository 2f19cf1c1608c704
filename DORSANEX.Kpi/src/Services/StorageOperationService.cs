/*
 * Coordinates the lifetime of storage operations against the configurations they belong to. An
 * operation that policy says must suspend its configuration first triggers a configuration stop,
 * and is only started when the stop callback registered in the constructor fires. Other operations
 * start at once. Started operations are kept in a lock-guarded dictionary, with a matching id
 * snapshot in RunningOperationsId. On completion an operation's database record is deleted. When
 * an operation is removed, its task is cancelled and awaited, the configuration is started again
 * if nothing else suspends it, and the next operation for the same storage is prepared or
 * scheduled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Exceptions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Runtime.ErrorHandling;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ILogger = Microsoft.Extensions.Logging.ILogger;

namespace DORSANEX.Kpi.Services;

public class StorageOperationService : IStorageOperationService, IStorageOperationInitializer
{
    /// <summary>
    /// Runs work in a dependency scope that supplies the configuration and operation repositories
    /// used by the public entry points.
    /// </summary>
    private readonly IInScopeExecutor<StorageOperationServiceDependencies> inScopeExecutor;
    /// <summary>
    /// Used only by the completion continuation, to delete an operation's record in its own scope.
    /// </summary>
    private readonly IInScopeExecutor<IRepositoryBase<StorageOperation, StorageOperation>> svcExecutor;
    private readonly StorageTypeResolver storageTypeResolver;
    private readonly IConfigurationExecutionService configurationExecutionService;
    /// <summary>
    /// Operations whose tasks have been started, keyed by operation id. Every read or write happens
    /// under a lock on this dictionary. Entries are removed only in OperationRemovedAsync.
    /// </summary>
    private readonly Dictionary<long, ScheduledOperation> scheduledOperations = new();
    private readonly ILogger<StorageOperationService> logger;

    public StorageOperationService(
        IInScopeExecutor<StorageOperationServiceDependencies> inScopeExecutor,
        IInScopeExecutor<IRepositoryBase<StorageOperation, StorageOperation>> svcExecutor,
        StorageTypeResolver storageTypeResolver,
        IConfigurationExecutionService configurationExecutionService,
        ILoggerFactory loggerFactory)
    {
        this.inScopeExecutor = inScopeExecutor;
        this.svcExecutor = svcExecutor;
        this.storageTypeResolver = storageTypeResolver;
        this.configurationExecutionService = configurationExecutionService;
        logger = loggerFactory.CreateLogger<StorageOperationService>();
        // Registering here means that any configuration stop reported by the execution service
        // schedules that configuration's runnable operations. That includes stops this class
        // requests in PrepareOperationAsync.
        this.configurationExecutionService.SetOnConfigurationStop(OnConfigurationStop);
    }

    /// <summary> ids of operations which are scheduled and are about to running </summary>
    public long[] RunningOperationsId { get; private set; }

    /// <summary>
    /// Set by the first StartAsync call so that later calls do not load and schedule operations a
    /// second time.
    /// </summary>
    private Task startTask;


    /// <summary>
    /// Returns a completed task immediately. Loading and scheduling continue in the background on
    /// startTask, so callers do not wait for database access.
    /// </summary>
    public Task StartAsync(CancellationToken cancellationToken)
    {
        if (startTask == null)
        {
            startTask = Task.Run(async () =>
            {
                // The whole load-and-schedule block is retried by the database retry policy. A
                // retry reloads the runnable operations, and ScheduleOperation skips ids it has
                // already started. The lambda returns true only so that it yields a value.
                await ErrorPolicies.BuildDatabaseRetryPolicy(logger)
                    .ExecuteAsync(async () =>
                    {
                        await inScopeExecutor.ExecuteAsync(async dependencies =>
                        {
                            var ops = StorageOperationPolicies.GetOpsToRun(dependencies.OperationsRepository, logger);
                            foreach (var op in ops)
                            {
                                // Cancellation is checked only between operations. Operations
                                // already scheduled or stopping their configuration are not
                                // undone.
                                if (cancellationToken.IsCancellationRequested) return;
                                await this.PrepareOrScheduleOperationAsync(dependencies.ConfigurationRepository, op);
                            }
                        });
                        return true;
                    });
            }, cancellationToken);
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Pairs an operation with the task running it and the token source that can cancel that task.
    /// </summary>
    private class ScheduledOperation
    {
        private readonly CancellationTokenSource cancellationTokenSource;

        public ScheduledOperation(StorageOperation operation,
            Func<CancellationToken, Task> operationTask)
        {
            Operation = operation;
            this.cancellationTokenSource = new CancellationTokenSource();
            // The task is created and started inside the constructor, so the operation begins as
            // soon as the object exists. This happens while ScheduleOperation still holds the
            // lock.
            this.OperationTask = operationTask.Invoke(cancellationTokenSource.Token);
        }

        public StorageOperation Operation          { get; }
        public long             ConfigurationId    => Operation.ConfigurationId;
        public Task             OperationTask      { get; }
        public CancellationToken CancellationToken => cancellationTokenSource.Token;

        public void Cancel() => cancellationTokenSource.Cancel();
    }

    /// <summary>
    /// Вызывается при остановке конфигурации.
    /// Если конфигурация существует - запускает все готовые к выполнению операции этой конфигурации.
    /// </summary>
    /// <param name="configId"></param>
    public void OnConfigurationStop(long configId)
    {
        // Runs synchronously inside the stop callback. Every runnable operation of the stopped
        // configuration is started directly, with no check of whether it needs a stop, since the
        // stop has already happened.
        inScopeExecutor.Execute(dependencies =>
        {
            var cfg = dependencies.ConfigurationRepository.Get()
                .FirstOrDefault(cc => cc.Id == configId);

            // A configuration id with no matching record schedules nothing.
            if (cfg == null) return;

            logger.LogInformation("Configuration {id} stopped. Checking operations to run", configId);
            var ops = StorageOperationPolicies.GetOpsToRun(dependencies.OperationsRepository, logger)
                .Where(op => op.ConfigurationId == configId);

            foreach (var op in ops)
            {
                ScheduleOperation(op);
            }
        });
    }

    /// <summary>
    /// Добавлена операция в очередь.
    /// Если операция может выполняться - она либо ждет остановки конфигурации, либо запускается.
    /// </summary>
    /// <param name="operation"></param>
    public async Task OperationAddedAsync(StorageOperation operation)
    {
        await inScopeExecutor.ExecuteAsync(async (dependencies) =>
        {
            logger.LogInformation("Operation {id} added. Checking operations to start", operation.Id);
            var ops = StorageOperationPolicies.GetOpsToRun(dependencies.OperationsRepository, logger);
            // Only an operation that is currently among the runnable ones is acted on. Otherwise
            // this call does nothing, and the operation waits for a later trigger such as the
            // next-op step in OperationRemovedAsync.
            if (ops.Any(op => op.Id == operation.Id))
            {
                await this.PrepareOrScheduleOperationAsync(
                    dependencies.ConfigurationRepository,
                    operation);
            }
        });
    }

    /// <summary>
    /// Операция удалена из очереди.
    /// Если операция была запущена - она удаляется из запущенных, отменяется и ожидается ее завершение.
    /// Затем конфигурация запускается, если ее больше не приостанавливают другие операции,
    /// и проверяется, не нужно ли запустить следующую операцию хранилища.
    /// </summary>
    /// <param name="operationId">id операции</param>
    public async Task OperationRemovedAsync(long operationId)
    {
        await inScopeExecutor.ExecuteAsync(async (dependencies) =>
        {
            ScheduledOperation completedOperation = null;
            lock (scheduledOperations)
            {
                if (scheduledOperations.TryGetValue(operationId, out completedOperation))
                {
                    logger.LogInformation("Removed operation {id} from context {configurationId} dequeued",
                        operationId, completedOperation.ConfigurationId);
                    // Removal and snapshot refresh happen under the same lock, so
                    // RunningOperationsId never lists an id the dictionary has dropped.
                    scheduledOperations.Remove(operationId);
                    UpdateRunningOperationIdsUnsafe();
                }
                else logger.LogInformation("Removed operation {id} has not been started", operationId);
            }

            if (completedOperation != null)
            {
                logger.LogInformation("Cancelling running operation {id}", operationId);

                // Cancelling before awaiting lets the task's token-aware delays end early instead
                // of running to completion.
                completedOperation.Cancel();

                try
                {
                    // Awaited outside the lock so that scheduling other operations is not blocked.
                    // Any exception, including cancellation, is logged and swallowed, so the
                    // restart and next-op steps still run.
                    await completedOperation.OperationTask;
                }
                catch (Exception e)
                {
                    logger.LogError(e, "Operation {id} completed with exception: {message}", operationId, e.Message);
                }

                logger.LogInformation("Operation {id} cancelled", operationId);
                var nextOp =
                    StorageOperationPolicies
                        .GetNextOpForStorage(completedOperation.Operation.StorageId, dependencies.OperationsRepository);
                var cfg = dependencies.ConfigurationRepository.Get()
                    .FirstOrDefault(c => c.Id == completedOperation.ConfigurationId);
                // Runs before the next operation is handled. If that next operation needs its own
                // configuration suspended, PrepareOrScheduleOperationAsync then asks for a stop
                // again. A null cfg, meaning a deleted configuration, skips the restart.
                await StartConfigIfNoSuspendingOperationsAsync(dependencies.OperationsRepository, cfg);
                if (nextOp != null)
                {
                    await this.PrepareOrScheduleOperationAsync(
                        dependencies.ConfigurationRepository,
                        nextOp);
                }
            }
        });
    }

    /// <summary>
    /// Обновление массива id запущенных в текущий момент операций.
    /// Вызывается под lock, для того чтобы обеспечить одновременно удаление из словаря и изменение массива.
    /// </summary>
    private void UpdateRunningOperationIdsUnsafe() => RunningOperationsId = scheduledOperations.Keys.ToArray();

    /// <summary>
    /// Если операция требует остановки конфигурации - запрашивает остановку конфигурации.
    /// Если операция не требует остановки конфигурации - запускает ее в фоне.
    /// </summary>
    private async Task PrepareOrScheduleOperationAsync(IReadRepository<Contracts.Configuration> configurationRepository,
        StorageOperation operation)
    {
        // cfg may be null here; it is passed to the policy as is.
        var cfg = configurationRepository.Get().FirstOrDefault(cfg => cfg.Id == operation.ConfigurationId);
        // In the suspend case the operation is not started here. It starts only when
        // OnConfigurationStop is called back for its configuration.
        if (StorageOperationPolicies.OperationShouldSuspendContext(operation, cfg))
        {
            await PrepareOperationAsync(operation);
        }
        else
        {
            ScheduleOperation(operation);
        }
    }

    private async Task PrepareOperationAsync(StorageOperation operation)
    {
        logger.LogInformation("Scheduling operation {id}. Requesting context {contextId} stop", operation.Id,
            operation.ConfigurationId);
        // Only requests the removal; the operation itself starts later through the stop callback.
        await configurationExecutionService.RemoveConfigurationAsync(operation.ConfigurationId, true);
        logger.LogInformation("Context {contextId} stopped. Waiting for notification.", operation.ConfigurationId);
    }

    private void ScheduleOperation(StorageOperation op)
    {
        lock (scheduledOperations)
        {
            // Duplicate requests are ignored. For example, the stop callback and
            // OperationAddedAsync can both try to schedule the same id; only the first creates a
            // task.
            if (scheduledOperations.ContainsKey(op.Id))
            {
                logger.LogInformation("Operation {id} is already running", op.Id);
                return;
            }

            // The storage is resolved up front from the operation's StorageId and captured by the
            // task closure.
            var storage = storageTypeResolver.SelectStorageForConnection(op.StorageId);

            var scheduledOp = new ScheduledOperation(
                op,
                (cancToken) => Task.Run(async () =>
                {
                    // operation can be removed in parallel with starting it
                    // no need to run deleted operation
                    if (op.ConfigurationId == 0)
                    {
                        logger.LogInformation("Skipping operation {id} of deleted context", op.Id);
                        return;
                    }

                    logger.LogInformation("Starting operation {id}", op.Id);

                    // The generic handler is tried first. The storage's own implementation runs
                    // only when the options are neither a JSON integer nor a restart object. With
                    // null options the id string is used, so an operation with id 42 and no
                    // options becomes "42" and takes the integer branch.
                    if (!await RunGenericStorageOperationAsync(op.OperationOptions ?? op.Id.ToString(),
                            op.ConfigurationId, cancToken))
                    {
                        // A non-positive priority is raised to 1: 0 and -3 become 1, while 5 stays
                        // 5.
                        await storage.RunStorageOperationAsync(new StorageOperationRunProperties(
                            op.OperationOptions ?? op.Id.ToString(),
                            op.ConfigurationId, op.Priority <= 0 ? 1 : op.Priority,
                            cancToken));
                    }
                }, cancToken));

            // Added only after the ContainsKey check under the same lock, so Add cannot hit a
            // duplicate key.
            scheduledOperations.Add(op.Id, scheduledOp);
            UpdateRunningOperationIdsUnsafe();
            // The continuation runs whether the task succeeded, faulted or was cancelled, and in
            // each case deletes the operation's database record.
            scheduledOp.OperationTask.ContinueWith(t =>
            {
                if (t.Exception != null)
                {
                    logger.LogError(t.Exception, "Operation {id} completed with exception:", op.Id, t.Exception);
                }
                else
                {
                    logger.LogInformation("Operation {id} completed", op.Id);
                }

                svcExecutor.Execute(svc =>
                {
                    try
                    {
                        svc.Delete(op.Id);
                        logger.LogInformation("Operation {id} removed", op.Id);
                    }
                    catch (EntityNotFoundException<Entities.StorageOperation>)
                    {
                        // A record that has already been deleted is treated as a normal outcome,
                        // not an error.
                        logger.LogInformation("Operation {id} was already removed from database", op.Id);
                    }
                    catch (Exception e)
                    {
                        logger.LogError(e, "Operation {id} can't be removed: {errorMessage}", op.Id, e.Message);
                    }
                });
            });
        }
    }

    /// <summary>
    /// Returns true when the options were handled here, and false to pass control to the storage
    /// implementation.
    /// </summary>
    private async Task<bool> RunGenericStorageOperationAsync(string operationProperties, long configurationId,
        CancellationToken cancellationToken)
    {
        // Newtonsoft returns a long for a bare JSON integer and a JObject for a JSON object. Any
        // other result falls to the default case.
        switch (JsonConvert.DeserializeObject(operationProperties))
        {
            // The integer text itself is used as a file name. A line is appended to that file,
            // which is then polled every 100 ms until it no longer exists.
            case long:
                File.AppendAllText(operationProperties, $"run {configurationId} task\n");

                do
                {
                    await Task.Delay(100, cancellationToken);
                    if (cancellationToken.IsCancellationRequested)
                    {
                        File.AppendAllText(operationProperties, "cancelled\n");
                        return true;
                    }
                } while (File.Exists(operationProperties));

                break;
            // Matches only an object whose "type" property equals "restart". Other objects fall to
            // the default case.
            case JObject obj when (string)obj.Property("type") == "restart":

                // A missing or null "delay" gives 10000 ms. The wait is cut short if the token is
                // cancelled.
                var delay = (int?)obj.Property("delay") ?? 10000;
                logger.LogInformation("Restart context delay for {delay}ms", delay);
                await Task.Delay(delay, cancellationToken);
                logger.LogInformation("Restart context delay completed");
                break;

            default:
                return false;
        }

        return true;
    }

    private async Task StartConfigIfNoSuspendingOperationsAsync(IReadRepository<StorageOperation> operationsRepository,
        Contracts.Configuration cfg)
    {
        // The log message differs between a stopped and a paused configuration, but both cases
        // make the same AddConfigurationAsync call.
        if (cfg != null && StorageOperationPolicies.HasNoSuspendingOperations(operationsRepository, cfg, logger))
        {
            logger.LogInformation("No more operations suspending context {configurationId}", cfg.Id);
            logger.LogInformation(cfg.IsStopped ? "Starting context {configurationId}" : "Unpause context {configurationId}",
                cfg.Id);
            await this.configurationExecutionService.AddConfigurationAsync(cfg, true);
        }
    }
}
