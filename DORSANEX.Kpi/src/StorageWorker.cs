/*
 * Runs periodic background maintenance for each configured storage as a hosted service. StartAsync
 * first ensures a storage whose connection string starts with "Default" exists, then starts a loop
 * on a separate task. The loop asks a BackgroundWorkPlanner which storage to serve next and how
 * long to idle, then re-reads the storage list. It resolves that storage's type, creates its
 * background-work state on first use and runs the work. It then reports the elapsed time and the
 * amount of work done back to the planner. Both phases run under a retry policy that waits 10
 * seconds between attempts, and cancellation flows through one linked token source.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Options;
using DORSANEX.Kpi.Runtime;
using DORSANEX.Kpi.Runtime.ErrorHandling;
using DORSANEX.Kpi.Services;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Diagnostics;

namespace DORSANEX.Kpi;

public class StorageWorker : IHostedService
{
    /// <summary>
    /// Pairs a storage record with its lazily created work state; the wrapper must live as long as
    /// the planner so its State is reused across cycles.
    /// </summary>
    private class StorageBackgroundWork { //Object is used to represent BackgroundWork per StorageRecord

        public IStorageBackgroundWorkState State { get; set; }
            
        public StorageRecord StorageRecord { get; set; }

        /// <summary>
        /// Equality uses only StorageRecord, so a wrapper rebuilt by GetStorageBackgroundWorks
        /// equals the planner's older wrapper for the same record, which is what the Contains check
        /// in the loop relies on.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (!(obj is StorageBackgroundWork other))
                return false;

            return this.StorageRecord.Equals(other.StorageRecord);
        }

        public override int GetHashCode() {
            // A wrapper without a record hashes to 0.
            return this.StorageRecord?.GetHashCode() ?? 0;
        }
    }

    private readonly IInScopeExecutor<IRepositoryBase<Storage, Storage>> scopeExecutor;
    private readonly IInScopeExecutor<StorageTypeResolver> storageTypeResolverExecutor;
    private readonly ILogger<StorageWorker> logger;
    private readonly IOptions<StorageWorkerOptions> options;
    /// <summary>
    /// Linked to the host's start token and cancelled by StopAsync; the retry policy and the
    /// processing loop both watch it.
    /// </summary>
    private CancellationTokenSource? cancellationTokenSource;
    private Task? storageBackgroundProcessingTask;
        
    public StorageWorker(IInScopeExecutor<IRepositoryBase<Storage, Storage>> scopeFactory,
        IInScopeExecutor<StorageTypeResolver> storageTypeResolverExecutor, ILogger<StorageWorker> logger, IOptions<StorageWorkerOptions> options)
    {
        this.scopeExecutor = scopeFactory;
        this.storageTypeResolverExecutor = storageTypeResolverExecutor;
        this.logger = logger;
        this.options = options;
    }

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        // The linked source lets either the host's start token or StopAsync stop the background
        // loop.
        cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        // Startup waits only for the default storage to be created, with retries; the maintenance
        // loop then runs in the background and is not awaited, and finds at least that storage.
        await CreateRetryPolicy(cancellationToken).ExecuteAsync(CreateDefaultStorage);
        // The start token is also passed to Task.Run, so if it is already cancelled the loop never
        // starts.
        this.storageBackgroundProcessingTask = Task.Run(() => CreateRetryPolicy(this.cancellationTokenSource.Token).ExecuteAsync(StorageBackgroundProcessingCycleHandlerAsync), cancellationToken);
    }

    /// <summary>
    /// Before each retry the delegate returns false at once if the given token is cancelled.
    /// Otherwise it waits 10 seconds, a delay that ignores cancellation, and returns whether the
    /// worker's own source is still uncancelled.
    /// </summary>
    private RetryPolicy<bool> CreateRetryPolicy(CancellationToken cancellationToken)
    {
        return new RetryPolicy<bool>(async (_) =>
        {
            if (cancellationToken.IsCancellationRequested)
                return false;

            await Task.Delay(10000);
            return !this.cancellationTokenSource.IsCancellationRequested;
        });
    }

    /// <summary>
    /// Returning the loop task makes the host wait until the current cycle notices cancellation and
    /// exits; the host's stop token itself is not used.
    /// </summary>
    public Task StopAsync(CancellationToken cancellationToken)
    {
        this.cancellationTokenSource.Cancel();
        return this.storageBackgroundProcessingTask;
    }

    private bool CreateDefaultStorage()
    {
        scopeExecutor.Execute(storageRepository =>
        {
            // The check is a prefix match, so an existing "DefaultArchive" record also counts and
            // no second default is added.
            if (!storageRepository.Get().Any(r => r.ConnectionString.StartsWith("Default")))
            {
                storageRepository.Add(new Storage
                {
                    ConnectionString = "Default",
                    Name = "Default"
                });
            }
        });
        // Always returns true once the repository call finishes; a thrown exception is left to the
        // retry policy.
        return true;
    }

    /// <summary>
    /// Exceptions other than cancellation thrown by planning or by reading storages leave this
    /// method and reach the retry policy. A retry then builds a new planner from fresh wrappers, so
    /// every State created so far is dropped.
    /// </summary>
    private async Task StorageBackgroundProcessingCycleHandlerAsync()
    {
        var planner = new BackgroundWorkPlanner<StorageBackgroundWork>(this.GetStorageBackgroundWorks()) {
            MaximalIdleTime = TimeSpan.FromSeconds(options.Value.MaximalIdleTimeSec), 
            MinimalIdleTime = TimeSpan.FromSeconds( options.Value.MinimalIdleTimeSec ), 
            WorkTargetTime = TimeSpan.FromSeconds( options.Value.WorkTargetTimeSec ),
            ActiveWorkPriority = options.Value.ActiveWorkPriority,
            TargetWorktimeFraction = options.Value.TargetWorktimeFraction
        };

        while (!cancellationTokenSource.IsCancellationRequested)
        {
            try
            {
                var plannedWork = planner.PlanNext();

                this.logger.LogTrace("Background tasks postponed for {idleTime} sec", plannedWork.IdleTime.TotalSeconds);
                // Cancelling during the idle wait throws OperationCanceledException, which the
                // outer catch turns into a normal return.
                await Task.Delay(plannedWork.IdleTime, cancellationTokenSource.Token);
                        
                var actualWorks =  GetStorageBackgroundWorks();
                // The storage list is re-read after idling because storages may have been added or
                // removed while waiting.
                planner.AdjustWorkDefinitions(actualWorks);

                // Work whose storage disappeared is skipped without calling Completed.
                if (!actualWorks.Contains(plannedWork.Work))
                    continue; //no longer exists

                string workerType = plannedWork.Work.StorageRecord.ConnectionString;
                double actualAmount = 0;
                Stopwatch sw = Stopwatch.StartNew();
                try
                {
                    this.logger.LogInformation("Running background tasks for {workerType}. Suggested work amount {suggestedWorkAmount}", 
                        workerType,
                        plannedWork.SuggestedWorkAmount);

                    var workerInstance = this.storageTypeResolverExecutor.ExecuteRead(
                            storageTypeResolver => storageTypeResolver.SelectStorageForConnection(plannedWork.Work.StorageRecord.ConnectionString))
                        .GetStorageType();
                        
                    // State is created only on the first run of a wrapper and reused afterwards.
                    plannedWork.Work.State = plannedWork.Work.State ??
                                             workerInstance.CreateBackgroundWorkState(
                                                 plannedWork.Work.StorageRecord.Id,
                                                 new ConnectionProperties(plannedWork.Work.StorageRecord.ConnectionString));

                    // Cancellation raised in here is caught by the inner catch and logged as an
                    // error, and the while condition then ends the loop.
                    actualAmount = await plannedWork.Work.State.RunBackgroundTasksAsync(
                        plannedWork.SuggestedWorkAmount, cancellationTokenSource.Token );

                } catch (Exception exception)
                {
                    this.logger.LogError(exception,
                        "Error running bacground task for {workerType}: {errorMessage}",
                        workerType,
                        exception.Message);
                }
                sw.Stop();
                this.logger.LogInformation("Background tasks for {workerType} completed within {duration} ms. Amount of work done {actualAmount}. Suggested work amount {suggestedWorkAmount}",
                    workerType, sw.ElapsedMilliseconds, actualAmount, plannedWork.SuggestedWorkAmount );

                // Elapsed time is passed in seconds, for example 2500 ms becomes 2.5. A failed run
                // still reports its time with an amount of 0.
                planner.Completed( sw.ElapsedMilliseconds / 1000.0, actualAmount );
            }
            catch (OperationCanceledException)
            {
                return;
            }
        }
    }

    /// <summary>
    /// Each call builds new wrappers with a null State, one per storage the resolver returns.
    /// </summary>
    private StorageBackgroundWork[] GetStorageBackgroundWorks()
    {
        var storages = this.storageTypeResolverExecutor.ExecuteRead( storageTypeResolver => storageTypeResolver.GetStoragesAndConnections() );
        return storages.Select( storageRecord => new StorageBackgroundWork { StorageRecord = storageRecord } ).ToArray();
    }
}
