/*
 * Coordinates report builds from request to stored result. GenerateReport records a new ReportInfo
 * in the store, tracks a PendingFile under a fresh Guid and asks the local builder to start it,
 * passing HandleRunning and HandleCompleted as callbacks. Builder notifications drive each
 * PendingFile's Stateless state machine, whose entry handlers (wired in ConfigureStateMachine)
 * update the ReportInfo, store the report and log, revoke the API token, cancel timeouts and
 * finish the file's completion task. WaitForFileAsync lets callers long-poll for new log messages
 * or the final outcome, and finished files stay tracked for a configured delay before removal.
 * Running notifications for ids that are not tracked are answered with cancel requests to their
 * builder through per-builder queues.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Stateless;
using Lanlafen.DORSANEX.Common;
using Lanlafen.Aldelin.Host.DORSANEX.Reports;
using Lanlafen.Aldelin.Host.DORSANEX.Model.ExcelReport;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ReportBuildCoordinator
{
    private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
    
    private readonly GeneratedReportsStore generatedReportsStore;
    
    private readonly IReportBuilderClient reportBuilderClient;
    
    private readonly ILocalizationService localization;
    
    private readonly IUserStore userStore;
    
    private readonly ITokenPermissionsService tokenPermissionsService;
    
    private readonly IOptionsMonitor<ReportRetentionOptions> reportOptionsMonitor;
    
    private readonly ILogger logger;
    
    private readonly LocalReportBuilder localReportBuilder;
    
    private readonly TimeoutScheduler timeoutScheduler;
    
    private readonly UntrackedReportCancellationService untrackedReportCancellationService;
    
    /// <summary>
    /// Tracked files keyed by report id. ObserveFile adds entries and SchedulePendingFileRemoval
    /// removes them. A lookup miss sends Running notifications to untracked handling and makes
    /// WaitForFileAsync fall back to the report store.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, PendingFile> pendingFiles = new();
    
    /// <summary>
    /// One QueueProcessor per builder id, created on first use by Enqueue.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, QueueProcessor> builderQueues = new();

    public ReportBuildCoordinator(
        IDateTimeOffsetProvider dateTimeOffsetProvider,
        GeneratedReportsStore generatedReportsStore, 
        IReportBuilderClient reportBuilderClient,
        LocalReportBuilder localReportBuilder, 
        ILocalizationService<LocalizationResources> localization,
        IUserStore userStore, 
        ITokenPermissionsService tokenPermissionsService,
        IOptionsMonitor<ReportRetentionOptions> reportOptionsMonitor,
        ILogger<ReportBuildCoordinator> logger = null,
        TimeoutScheduler timeoutScheduler = null)
    {
        this.dateTimeOffsetProvider = dateTimeOffsetProvider;
        this.generatedReportsStore = generatedReportsStore;                        
        this.reportBuilderClient = reportBuilderClient;
        this.localReportBuilder = localReportBuilder;
        this.localization = localization;
        this.userStore = userStore;
        this.tokenPermissionsService = tokenPermissionsService;
        this.reportOptionsMonitor = reportOptionsMonitor;
        // Replacing a missing logger with NullLogger lets the rest of the class log without null
        // checks.
        this.logger = (ILogger)logger ?? NullLogger.Instance;
        // When no scheduler is injected, one is built here that shares this logger.
        this.timeoutScheduler = timeoutScheduler ?? new TimeoutScheduler(null, this.logger);
        // Receives this instance so the nested service can use the private logger, clock,
        // scheduler, builder client and Enqueue.
        untrackedReportCancellationService = new UntrackedReportCancellationService(this);
    }

    /// <summary>
    /// Attaches the entry handlers to a file's state machine. It must run before any notification
    /// reaches the file, which ObserveFile ensures by calling it right after creating the
    /// PendingFile.
    /// </summary>
    private void ConfigureStateMachine(PendingFile pendingFile)
    {
        var machine = pendingFile.StateMachine;
        _ = reportOptionsMonitor.CurrentValue;
        machine.OnRunning += (_, e) =>
        {
            var description = e.File.ReportInfo;
            var message = e.Value;

            // A Running notification may carry the output filename. It replaces the report name,
            // which later names the aggregated log.
            if (message?.Filename != null)
                description.ReportOptions.Name = message.Filename;

            description.LastReport = dateTimeOffsetProvider.Now;
            description.Status = ReportStatus.Running;
        };

        machine.OnCancelling += (_, e) =>
        {
            e.File.ReportInfo.LastReport = dateTimeOffsetProvider.Now;
            e.File.ReportInfo.Status = ReportStatus.Cancelling;
        };

        machine.OnCancelled += (_, e) =>
        {
            SetFinalInfo(e.File, ReportStatus.Cancelled);
            // The log takes the report name with its extension swapped, so "sales.xlsx" yields
            // "sales.log".
            generatedReportsStore.AddLog(e.File.Id, GetAggregatedLog(e.File, e.File.ReportInfo.ReportOptions.Name));
        };

        machine.OnFailed += (_, e) =>
        {
            SetFinalInfo(e.File, ReportStatus.Failed, e.Value);
            generatedReportsStore.AddLog(e.File.Id, GetAggregatedLog(e.File, e.File.ReportInfo.ReportOptions.Name));
        };

        // Completed can be entered from Running or Cancelling, and Transition.Source tells the two
        // apart.
        machine.OnCompleted += (_, e) =>
        {
            tokenPermissionsService.Revoke(e.File.ApiToken);
            timeoutScheduler.CancelTimeout(e.File);
            e.File.ReportInfo.LastReport = dateTimeOffsetProvider.Now;

            // A completion that arrives while cancelling is recorded as Cancelled and nothing is
            // downloaded.
            if (e.Transition.Source != RemoteReportState.Running)
            {
                SetFinalInfo(e.File, ReportStatus.Cancelled);
                return;
            }

            // Downloading is set first because EnqueueToDownload runs synchronously and its result
            // is shown under that status.
            e.File.ReportInfo.Status = ReportStatus.Downloading;
            EnqueueToDownload(e.File.ReportInfo, e.File);
        };

        // Untracked is entered from Idle or Cancelling and is recorded as a failure without
        // notification details.
        machine.OnUntracked += (_, e) =>
        {
            SetFinalInfo(e.File, ReportStatus.Failed);
        };
    }

    /// <summary>
    /// Registers the report in the store and in pendingFiles before anything is started. Running
    /// notifications that arrive early therefore find the file instead of being treated as
    /// untracked.
    /// </summary>
    private PendingFile ObserveFile(ReportOptions reportOptions)
    {
        var currentId = Guid.NewGuid();

        var reportInfo = new ReportInfo
        {
            Id = currentId,
            Status = ReportStatus.Starting,
            Started = dateTimeOffsetProvider.Now,                                        
            ReportOptions = reportOptions
        };

        generatedReportsStore.AddReportInfo(reportInfo);

        // The chained assignment stores the new file and keeps the same instance for configuring
        // and returning.
        var pendingFile = pendingFiles[currentId] = new PendingFile(reportInfo, dateTimeOffsetProvider);
        ConfigureStateMachine(pendingFile);

        return pendingFile;
    }

    private Task EnqueueToStartAsync(PendingFile file)
    {
        var reportInfo = file.ReportInfo;
        file.AddMessage(localization.Translate("startingReport"));
        // The builder reports progress and the outcome back through HandleRunning and
        // HandleCompleted.
        return localReportBuilder.EnqueueToStartAsync(reportInfo, file.ReportInfo.ReportOptions, HandleRunning, HandleCompleted);
    }

    private void EnqueueToCancel(ReportInfo reportInfo, PendingFile file)
    {
        file.AddMessage(localization.Translate("cancellingReport"));
        // Only asks the local builder to cancel. The state machine moves on when the builder's
        // later notifications arrive.
        localReportBuilder.CancelReport(reportInfo.Id);
    }

    /// <summary>
    /// Despite its name, this runs synchronously. It takes the finished file from the local
    /// builder, stores the report and aggregated log, adopts the file's name, schedules removal and
    /// completes the file.
    /// </summary>
    private void EnqueueToDownload(ReportInfo reportInfo, PendingFile file)
    {
        void StoreDownloadedReport(ReportFile report, ReportFile log)
        {
            generatedReportsStore.AddReport(reportInfo.Id, report);
            // The log is stored only when it has a body.
            if (log.FileBody != null)
    			generatedReportsStore.AddLog(reportInfo.Id, log);
    	    reportInfo.ReportOptions.Name = report.FileName;
            SchedulePendingFileRemoval(file.Id);
    	    // The file is completed last, so a waiter woken by CompletionTask already finds the
    	    // report stored and the final name set.
    	    file.SetCompleted();
        }

        file.AddMessage(localization.Translate("reportCompleted"));

        var report = localReportBuilder.GetFile(reportInfo.Id);

        // The log is named after the fetched report's file name, for example "r.xlsx" gives
        // "r.log".
        StoreDownloadedReport(report, GetAggregatedLog(file, report.FileName));
    }

    /// <summary>
    /// Runs fire-and-forget. After the configured delay it drops this file, then sweeps any other
    /// file whose LastReport is older than the timeout. With 30 seconds and 60 minutes, it waits
    /// 30000 ms, and a file last reported 61 minutes ago is then removed with a warning.
    /// </summary>
    private void SchedulePendingFileRemoval(Guid fileId)
    {

        Task.Run(async () =>
        {
            var reportRetentionOptions = reportOptionsMonitor.CurrentValue;
            // Options are read once at the start of the task. The multiplication converts seconds
            // to the milliseconds that Task.Delay expects.
            await Task.Delay(reportRetentionOptions.PendingFileRemoveDelaySeconds * 1000);
            pendingFiles.TryRemove(fileId, out _);
            var now = dateTimeOffsetProvider.Now;
            var pendingFileTimeout = TimeSpan.FromMinutes(reportRetentionOptions.PendingFileTimeoutMinutes);
            // Enumerating a ConcurrentDictionary while removing from it is allowed, because its
            // enumerator tolerates concurrent changes.
            foreach (var pair in pendingFiles.Where(f =>
                         pendingFileTimeout < now - f.Value.ReportInfo.LastReport))
            {
                logger.LogWarning("Pending file id={Id} is retained until timeout", pair.Key);
                // The KeyValuePair overload removes the entry only if it still holds this same
                // PendingFile.
                pendingFiles.TryRemove(pair);
            }
        });
    }

    private static ReportFile GetAggregatedLog(PendingFile file, string reportName)
    {
        return new ReportFile(Path.ChangeExtension(reportName, "log"), file.GetAggregatedLog());
    }

    /// <summary>
    /// Jobs for the same builder go to the same processor. Exceptions that the processor reports as
    /// unobserved are logged with the builder id.
    /// </summary>
    private void Enqueue(Guid builderId, Func<CancellationToken, Task> value)
    {
        builderQueues.GetOrAdd(builderId, guid =>
        {
            var processor = new QueueProcessor();
            processor.OnUnobservedException += (_, e) =>
            {
                logger.LogError(e, "Unhandled exception in queue for {builderGuid}: {message}", builderId, e.Message);
            };
            return processor;
        }).Run(value);
    }

    /// <summary>
    /// Returns the new id at once. The start task is not awaited, so callers follow progress
    /// through WaitForFileAsync.
    /// </summary>
    public Guid GenerateReport(ReportOptions reportOptions)
    {
        var file = ObserveFile(reportOptions);
        var fileGuid = file.ReportInfo.Id;
        EnqueueToStartAsync(file);
        return fileGuid;
    }

    /// <summary>
    /// Forwards with int.MaxValue as lastMessageRow.
    /// </summary>
    public Task<PendingFileStatus> WaitForFileAsync(Guid fileGuid, CancellationToken cancellationToken)
    {
        return WaitForFileAsync(fileGuid, int.MaxValue, cancellationToken);
    }
    
    /// <summary>
    /// A file that is no longer tracked is Ready if the store holds its body and NotFound
    /// otherwise. For a tracked file that has not finished, it races completion, new messages and
    /// caller cancellation. New messages return Pending with them, and cancellation returns an
    /// empty Pending. Once the file has finished, the outcome comes from CompletionTask.
    /// </summary>
    public async Task<PendingFileStatus> WaitForFileAsync(Guid fileGuid, int lastMessageRow, CancellationToken cancellationToken)
    {
        if (!pendingFiles.TryGetValue(fileGuid, out var pending))
        {
            var report = generatedReportsStore.GetReport(fileGuid);
            return report?.FileBody != null ? PendingFileStatus.Ready() : PendingFileStatus.NotFound();
        }

        if (!pending.CompletionTask.IsCompleted)
        {
            var readTask = pending.WaitForMessagesAsync(lastMessageRow, cancellationToken);
            var cancellationTask = cancellationToken.AsTaskAsync();
            var completed = await Task.WhenAny(pending.CompletionTask, readTask, cancellationTask);
            if (completed == readTask)
                return PendingFileStatus.Pending(await readTask);
            if (completed == cancellationTask)
                return PendingFileStatus.Pending();
        }

        // A faulted completion gets only the generic translated "error" text.
        if (pending.CompletionTask.IsFaulted)
            return PendingFileStatus.Error(localization.Translate("error"));
        else if (pending.CompletionTask.IsCanceled)
            return PendingFileStatus.Cancel();
        // The task has already finished here. A null result means success, and a dictionary
        // carries the failure messages.
        var error = await pending.CompletionTask;
        if (error != null)
            return PendingFileStatus.Error(error.GetLocalizedMessage());

        // After completion WaitForMessagesAsync returns a snapshot immediately, so this returns
        // the remaining messages along with Ready.
        return PendingFileStatus.Ready(await pending.WaitForMessagesAsync(lastMessageRow, cancellationToken));
    }

    /// <summary>
    /// Acts only if the store accepts the Cancelling mark and the file is still tracked.
    /// </summary>
    public void CancelReport(Guid generatedReportGuid)
    {
        if (generatedReportsStore.SetAsCancelling(generatedReportGuid, out var reportInfo) &&
            pendingFiles.TryGetValue(generatedReportGuid, out var pendingFile))
        {
            // A synthetic Running notification with CancellationRequested moves the machine to
            // Cancelling by the same path as builder messages.
            HandleRunning(new ReportNotification.Running()
            {
                Id = pendingFile.Id,
                CancellationRequested = true
            });
            pendingFile.Cancel();
            EnqueueToCancel(reportInfo, pendingFile);
        }
    }

    public void HandleRunning(ReportNotification.Running notification)
    {
        if (pendingFiles.TryGetValue(notification.Id, out var pendingFile))
        {
            pendingFile.OnReportRunning(notification);
        }
        else
        {
            untrackedReportCancellationService.TryCancel(notification);
        }
    }

    public void HandleCompleted(ReportNotification.Completed notification)
    {
        if (pendingFiles.TryGetValue(notification.Id, out var pendingFile))
            pendingFile.OnReportCompleted(notification);
        else
            logger.LogWarning("Received completed message about untracked file {guid}", notification.Id);
    }

    /// <summary>
    /// Records a terminal status, stamps Completed and settles the file's completion task. Only
    /// Failed and Cancelled settle it. Any other status still overwrites ReportInfo and is then
    /// only logged as a warning.
    /// </summary>
    private void SetFinalInfo(PendingFile file, ReportStatus status, ReportNotification.Failed value = null)
    {
        timeoutScheduler.CancelTimeout(file);
        file.ReportInfo.Status = status;
        // Errors come from the Failed notification when there is one.
        var error = new LocalizedMessageDictionary((IDictionary<string, string>)value?.Errors);
        file.ReportInfo.Error = error;
        file.ReportInfo.Completed = dateTimeOffsetProvider.Now;

        // Removal and token revocation happen only while the file is still tracked.
        if (pendingFiles.TryGetValue(file.Id, out var pendingFile))
        {
            SchedulePendingFileRemoval(file.Id);
            tokenPermissionsService.Revoke(pendingFile.ApiToken);
        }

        if (status is ReportStatus.Failed)
        {
			// With a notification the message includes the localized error text, and without one a
			// generic failure text is used.
			if (value != null)
				file.AddMessage(localization.Translate("reportFailedFormat", error.GetLocalizedMessage()));
            else
                file.AddMessage(localization.Translate("reportFailed"));
            file.SetFailed(error);
        }
        else if (status is ReportStatus.Cancelled)
        {
            file.AddMessage(localization.Translate("reportCancelled"));
            file.SetCancelled();
        }
        else
        {
            logger.LogWarning("Trying to set final state for {Status}", status);
        }
    }

    /// <summary>
    /// In-memory tracking for one report: the log aggregator, a completion source, a cancellation
    /// token, the API token and the state machine.
    /// </summary>
    internal class PendingFile
    {
        private readonly ReportLogAggregator logAggregator;
        /// <summary>
        /// The result is null for success and a message dictionary for failure. A cancelled task
        /// means the report was cancelled.
        /// </summary>
        private readonly TaskCompletionSource<LocalizedMessageDictionary> taskCompletion = new TaskCompletionSource<LocalizedMessageDictionary>();
        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();

        public PendingFile(ReportInfo reportInfo, IDateTimeOffsetProvider dateTimeOffsetProvider)
        {
            ReportInfo = reportInfo;
            logAggregator = new ReportLogAggregator(dateTimeOffsetProvider);
            StateMachine = new PendingFileStateMachine(this);
        }

        public Guid Id => ReportInfo.Id;
        public CancellationToken CancellationToken => cancellation.Token;

        public ReportInfo ReportInfo { get; }

        public Task<LocalizedMessageDictionary> CompletionTask => taskCompletion.Task;

        public string ApiToken { get; set; }

        internal PendingFileStateMachine StateMachine { get; }

        /// <summary>
        /// Appends any log lines, then fires Cancelling or the Running trigger with the
        /// notification. Running permits re-entry, so each progress message runs OnRunning again.
        /// </summary>
        public void OnReportRunning(ReportNotification.Running message)
        {
            if (message.LogMessages?.Any() == true)
                logAggregator.AddMessages(message.LogMessages);
            if (message.CancellationRequested)
                TryUpdateRemoteStatus(RemoteReportState.Cancelling);
            else
                TryUpdateRemoteStatus(StateMachine.RunningTrigger, message);
        }

        public void AddMessage(string logMessage)
        {
            logAggregator.AddMessage(logMessage);
        }

        /// <summary>
        /// Waits for new messages only while the file is unfinished. Afterwards it returns what is
        /// already logged.
        /// </summary>
        public Task<TimestampedLogMessage[]> WaitForMessagesAsync(int lastMessageRow, CancellationToken cancellationToken)
        {
            if (!CompletionTask.IsCompleted)
                return logAggregator.WaitForMessagesAsync(lastMessageRow, cancellationToken);
            return Task.FromResult(logAggregator.GetMessages(lastMessageRow));
        }

        /// <summary>
        /// A Failed notification carries error details, so it uses the parameterized FailedTrigger.
        /// Other final statuses map to plain triggers.
        /// </summary>
        public void OnReportCompleted(ReportNotification.Completed message)
        {
            if (message is ReportNotification.Failed failed)
                TryUpdateRemoteStatus(StateMachine.FailedTrigger, failed);
            else
            {
            var state = StateForStatus(message.FinalStatus);
            TryUpdateRemoteStatus(state);
        }
        }

        /// <summary>
        /// Unknown is permitted from no state, so an unrecognized status is dropped by
        /// TryUpdateRemoteStatus.
        /// </summary>
        private static RemoteReportState StateForStatus(ReportNotification.ReportTaskFinalStatus reportedStatus)
        {
            switch (reportedStatus)
            {
                case ReportNotification.ReportTaskFinalStatus.Failed:
                    return RemoteReportState.Failed;
                case ReportNotification.ReportTaskFinalStatus.Cancelled:
                    return RemoteReportState.Cancelled;
                case ReportNotification.ReportTaskFinalStatus.Completed:
                    return RemoteReportState.Completed;
                default:
                    return RemoteReportState.Unknown;
            }
        }

        /// <summary>
        /// Locking the machine serializes concurrent notifications. The CanFire check makes
        /// disallowed transitions, such as Running after Completed, be ignored instead of throwing.
        /// </summary>
        public void TryUpdateRemoteStatus(RemoteReportState status)
        {
            lock (StateMachine)
            {
                if (StateMachine.CanFire(status))
                    StateMachine.Fire(status);
            }
        }

        /// <summary>
        /// The cast to the non-generic TriggerWithParameters exposes the underlying trigger, which
        /// CanFire needs.
        /// </summary>
        public void TryUpdateRemoteStatus<T>(StateMachine<RemoteReportState, RemoteReportState>.TriggerWithParameters<T> status, T parameter)
        {
            lock (StateMachine)
            {
                if (StateMachine.CanFire(((StateMachine<RemoteReportState, RemoteReportState>.TriggerWithParameters)status).Trigger))
                    StateMachine.Fire(status, parameter);
            }
        }

        public void Cancel()
        {
            cancellation.Cancel();
        }

        public void SetCompleted()
        {
            taskCompletion.TrySetResult(null);
        }

        public void SetCancelled()
        {
            taskCompletion.TrySetCanceled();
        }

        /// <summary>
        /// An empty or null dictionary first sets "Unknown error". The following TrySetResult is
        /// then a no-op, because the first result wins.
        /// </summary>
        public void SetFailed(LocalizedMessageDictionary errors)
        {
            if (errors is null || !errors.Any())
                SetFailed("Unknown error");
            taskCompletion.TrySetResult(errors);
        }

        public void SetFailed(string message)
        {
            // The message is keyed by the system culture's name.
            taskCompletion.TrySetResult(new LocalizedMessageDictionary {{ LocalizationManager.SystemCulture.Name, message }});
        }

        public byte[] GetAggregatedLog()
        {
            return Encoding.UTF8.GetBytes(logAggregator.GetLog());
        }

        public bool LogIsCorrupted => logAggregator.LogIsCorrupted;
    }


    /// <summary>
    /// Triggers and states share one enum, and each trigger leads to the state of the same name.
    /// Cancelled, Failed, Completed and Untracked permit nothing, so they are terminal and later
    /// triggers fail CanFire.
    /// </summary>
    internal class PendingFileStateMachine : StateMachine<RemoteReportState, RemoteReportState>
    {
        internal delegate void PendingFileStateMachineEventHandler(PendingFileStateMachine sender, PendingFileStateMachineEventArgs e);
        internal delegate void PendingFileStateMachineEventHandler<T>(PendingFileStateMachine sender, PendingFileStateMachineEventArgs<T> e);

        internal class PendingFileStateMachineEventArgs
        {
            public StateMachine<RemoteReportState, RemoteReportState>.Transition Transition { get; }
            public PendingFile File { get; }

            public PendingFileStateMachineEventArgs(StateMachine<RemoteReportState, RemoteReportState>.Transition transition, PendingFile file)
            {
                Transition = transition;
                File = file;
            }
        }
        internal class PendingFileStateMachineEventArgs<T> : PendingFileStateMachineEventArgs
        {
            public T Value { get; }

            public PendingFileStateMachineEventArgs(StateMachine<RemoteReportState, RemoteReportState>.Transition transition, PendingFile file, T value) : base(transition, file)
            {
                Value = value;
            }
        }

        /// <summary>
        /// Public delegate fields that ConfigureStateMachine assigns once per file.
        /// </summary>
        public PendingFileStateMachineEventHandler<ReportNotification.Running> OnRunning;
        public PendingFileStateMachineEventHandler OnCancelling;
        public PendingFileStateMachineEventHandler OnCancelled;
        public PendingFileStateMachineEventHandler<ReportNotification.Failed> OnFailed;
        public PendingFileStateMachineEventHandler OnCompleted;
        public PendingFileStateMachineEventHandler OnUntracked;

        public TriggerWithParameters<ReportNotification.Running> RunningTrigger { get; private set; }
        public TriggerWithParameters<ReportNotification.Failed> FailedTrigger { get; private set; }

        private PendingFile Owner { get; }

        private void Initialize()
        {
            Configure(RemoteReportState.Idle)
                .Permit(RemoteReportState.Failed, RemoteReportState.Failed)
                .Permit(RemoteReportState.Running, RemoteReportState.Running)
                .Permit(RemoteReportState.Cancelled, RemoteReportState.Cancelled)
                .Permit(RemoteReportState.Untracked, RemoteReportState.Untracked)
            ;

            // RunningTrigger must exist before Configure(Running) references it. OnRunning is
            // raised only on entry through this parameterized trigger.
            RunningTrigger = SetTriggerParameters<ReportNotification.Running>(RemoteReportState.Running);

            Configure(RemoteReportState.Running)
                .OnEntryFrom(RunningTrigger, (running, t) => OnRunning?.Invoke(this, new(t, Owner, running)))
                .PermitReentry(RemoteReportState.Running)
                .Permit(RemoteReportState.Cancelling, RemoteReportState.Cancelling)
                .Permit(RemoteReportState.Failed, RemoteReportState.Failed)
                .Permit(RemoteReportState.Completed, RemoteReportState.Completed)
            ;

            // Re-entry runs OnEntry again, so a repeated cancellation refreshes LastReport.
            Configure(RemoteReportState.Cancelling)
                .PermitReentry(RemoteReportState.Cancelling)
                .OnEntry(t => OnCancelling?.Invoke(this, new(t, Owner)))
                .Permit(RemoteReportState.Untracked, RemoteReportState.Untracked)
                .Permit(RemoteReportState.Cancelled, RemoteReportState.Cancelled)
                .Permit(RemoteReportState.Failed, RemoteReportState.Failed)
                .Permit(RemoteReportState.Completed, RemoteReportState.Completed)
            ;

            Configure(RemoteReportState.Cancelled)
                .OnEntry(t => OnCancelled?.Invoke(this, new(t, Owner)))
            ;

            FailedTrigger = SetTriggerParameters<ReportNotification.Failed>(RemoteReportState.Failed);

            // OnFailed is raised only on entry through FailedTrigger. Entering Failed through the
            // plain trigger runs no handler.
            Configure(RemoteReportState.Failed)
                .OnEntryFrom(FailedTrigger, (failed, t) => OnFailed?.Invoke(this, new(t, Owner, failed)))
            ;

            Configure(RemoteReportState.Completed)
                .OnEntry(t => OnCompleted?.Invoke(this, new(t, Owner)))
            ;

            Configure(RemoteReportState.Untracked)
                .OnEntry(t => OnUntracked?.Invoke(this, new(t, Owner)))
            ;
        }

        /// <summary>
        /// Every file starts Idle.
        /// </summary>
        public PendingFileStateMachine(PendingFile owner) : base(RemoteReportState.Idle)
        {
            Owner = owner;
            Initialize();
        }
    }

    /// <summary>
    /// Responds to Running notifications for ids that are not tracked by asking their builder to
    /// cancel, while limiting how often this is repeated. The first sighting records the time and
    /// registers a one-minute timeout that forgets the id.
    /// </summary>
    private class UntrackedReportCancellationService
    {
        private readonly ReportBuildCoordinator parent;
        private readonly Dictionary<Guid, DateTimeOffset> untrackedReports = new();

        public UntrackedReportCancellationService(ReportBuildCoordinator parent)
        {
            this.parent = parent;
        }

        public void TryCancel(ReportNotification.Running notification)
        {
            parent.logger.LogWarning("Received running message about untracked report {guid} from builder {builderGuid}", notification.Id, notification.BuilderId);
            lock (untrackedReports)
            {
                if (untrackedReports.TryGetValue(notification.Id, out var time))
                {
                    // If an id is first seen at t, a repeat at t+30s returns early. A repeat at
                    // t+70s resets the timeout and sends a cancel again.
                    if (parent.dateTimeOffsetProvider.Now - time < TimeSpan.FromMinutes(1))
                        return;
                    parent.timeoutScheduler.ResetTimeout(notification.Id, TimeSpan.FromMinutes(1));
                }
                else
                {
                    untrackedReports[notification.Id] = parent.dateTimeOffsetProvider.Now;

                    parent.timeoutScheduler.RegisterTimeout(notification.Id, TimeSpan.FromMinutes(1), _ =>
                    {
                        lock (untrackedReports)
                        {
                            untrackedReports.Remove(notification.Id);
                            // EnsureCapacity(0) returns the current capacity without growing it.
                            // With 3 entries and capacity 7, 6 < 7, so the dictionary is trimmed.
                            var capacity = untrackedReports.EnsureCapacity(0);
                            if (untrackedReports.Count * 2 < capacity)
                                untrackedReports.TrimExcess();
                        }
                    });
                }
            }
            // The cancel request is queued on that builder's processor, and failures are logged
            // rather than thrown.
            parent.Enqueue(notification.BuilderId, async ct =>
            {
                try
                {
                    await parent.reportBuilderClient.CancelReportAsync(notification.BuilderId, notification.Id, ct);
                }
                catch (Exception ex)
                {
                    parent.logger.LogError(ex, "Can't cancel untracked report {id} from {guid} microservice: {message}", notification.Id, notification.BuilderId, ex.Message);
                }
            });
        }
    }

    /// <summary>
    /// Used both as machine states and as triggers. Unknown is configured for no state.
    /// </summary>
    internal enum RemoteReportState
    {
        Unknown,
        Idle,
        Running,
        Cancelling,
        Cancelled,
        Failed,
        Completed,
        Untracked
    }
}
