/*
 * Listens for fired signals while the runtime is started. Inside a system session, it hands each
 * matching handler's notification to the task builder, passing parameters and attachments as
 * delegates rather than computed values. Task status callbacks return through OnTaskStatusChanged,
 * which pushes updates over the hub to connections registered with Subscribe. The same callback
 * writes per-handler performance counter values whose instance name is the handler id. The
 * subscription map is shared by Subscribe, Unsubscribe and the status callback, and it is touched
 * only under one lock. The remaining public methods create, update and remove handlers and edit
 * their recipient lists through the ORM query API.
 */
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Common.PerformanceCounters;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base.TaskRunner;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SignalHandlerService : global::DORSANEX.Core.RuntimeBase
    {
        private readonly ISystemSessionExecutor systemSessionExecutor;
        private readonly IHubContext<DorsanexHub> hubContext;
        private readonly ILogger<SignalHandlerService> logger;
        private readonly NotificationMessageTaskBuilder notificationMessageTaskBuilder;
        private readonly SignalHandlerAttachmentsBuilder signalHandlerAttachmentsBuilder;
        private readonly SignalHandlerParametersBuilder signalHandlerParametersBuilder;
        private readonly IUserStore userStore;
        private readonly ISignalFireContextCollector signalFireContextCollector;
        private readonly IMultiInstancePerformanceCounter totalTasksCounter;
        private readonly IMultiInstancePerformanceCounter completeTasksCounter;
        private readonly IMultiInstancePerformanceCounter errorTasksCounter;
        private readonly IMultiInstancePerformanceCounter taskCreatingElapsedTimeCounter;
        private readonly IMultiInstancePerformanceCounter taskInQueueElapsedTimeCounter;
        private readonly IMultiInstancePerformanceCounter taskRunningElapsedTimeCounter;

        #region Counters

        /// <summary>
        /// Maps a signal handler id to the hub connection ids that want its task status updates.
        /// Entries exist only while at least one connection is subscribed.
        /// </summary>
        private readonly Dictionary<long, HashSet<string>> cache = new Dictionary<long, HashSet<string>>();

        /// <summary>
        /// Guards every read and write of cache, because status callbacks and subscription calls
        /// can arrive from different threads.
        /// </summary>
        private readonly object lockObj = new object();

        public SignalHandlerService(
            ISystemSessionExecutor systemSessionExecutor,
            IHubContext<DorsanexHub> hubContext,
            ILogger<SignalHandlerService> logger,
            IPerformanceCounterService performanceCounterService,
            NotificationMessageTaskBuilder notificationMessageTaskBuilder,
            SignalHandlerAttachmentsBuilder signalHandlerAttachmentsBuilder,
            SignalHandlerParametersBuilder signalHandlerParametersBuilder,
            IUserStore userStore,
            ISignalFireContextCollector signalFireContextCollector
        )
        {
            this.systemSessionExecutor = systemSessionExecutor;
            this.hubContext = hubContext;
            this.logger = logger;
            this.notificationMessageTaskBuilder = notificationMessageTaskBuilder;
            this.signalHandlerAttachmentsBuilder = signalHandlerAttachmentsBuilder;
            this.signalHandlerParametersBuilder = signalHandlerParametersBuilder;
            this.userStore = userStore;
            this.signalFireContextCollector = signalFireContextCollector;

            // Counters are registered once, in a multi-instance category, so each handler id later
            // gets its own instance through the indexer. The scope is disposed right after
            // registration.
            using (IMultiInstanceCategoryRegistrationScope registrationScope = performanceCounterService.Registry.RegisterMultiInstanceCategory(
                "DORSANEX Signal Handlers",
                string.Empty))
            {
                totalTasksCounter = registrationScope.RegisterCounter(
                    "Total count handler invocations", string.Empty, DorsanexPerformanceCounterType.NumberOfItems64);
                completeTasksCounter = registrationScope.RegisterCounter(
                    "Success complete count handler invocations", string.Empty, DorsanexPerformanceCounterType.NumberOfItems64);
                errorTasksCounter = registrationScope.RegisterCounter(
                    "Failure complete count handler invocations", string.Empty, DorsanexPerformanceCounterType.NumberOfItems64);
                taskCreatingElapsedTimeCounter = registrationScope.RegisterCounter(
                    "Handler's task creating elapsed time (in milliseconds)", string.Empty, DorsanexPerformanceCounterType.NumberOfItems64);
                taskInQueueElapsedTimeCounter = registrationScope.RegisterCounter(
                    "Handler's task waiting in queue elapsed time (in milliseconds)", string.Empty, DorsanexPerformanceCounterType.NumberOfItems64);
                taskRunningElapsedTimeCounter = registrationScope.RegisterCounter(
                    "Handler's task running elapsed time (in milliseconds)", string.Empty, DorsanexPerformanceCounterType.NumberOfItems64);
            }
        }

        #endregion

        /// <inheritdoc/>
        protected override void InnerStart()
        {
            // Handlers only receive signals between start and stop. InnerStop detaches the same
            // delegate, so a restart does not subscribe twice.
            signalFireContextCollector.SignalFire += OnSignalFired;
        }

        /// <inheritdoc/>
        protected override void InnerStop()
        {
            signalFireContextCollector.SignalFire -= OnSignalFired;
        }

        /// <summary>
        /// Any exception that reaches this method is logged with the signal id and not rethrown, so
        /// it does not propagate back into the collector's event.
        /// </summary>
        private void OnSignalFired(SignalFireContext signalFireContext)
        {
            try
            {
                logger.LogInformation("A new signal event fired. {SignalId}", signalFireContext.SignalId);

                systemSessionExecutor.Execute(
                    () =>
                    {
                        // Handlers are matched by signal id inside the system session. Each match
                        // schedules its own messages.
                        var handlers = Query.All<NotificationSignalHandler>().Where(h => h.Signal.Id == signalFireContext.SignalId);
                        foreach (var signalHandler in handlers)
                        {
                            Tuple<object?[]?, PeriodType?, DateTimeOffset?, DateTimeOffset?, long>? dashboardWorkCenterParams = null;
                            // Builds a dashboard window of fifteen minutes either side of the fire
                            // time: a fire at 10:00 gives 09:45 to 10:15 for that work center.
                            // Without a work center, null is passed.
                            if (signalFireContext.WorkCenter is { })
                            {
                                dashboardWorkCenterParams = new Tuple<object?[]?, PeriodType?, DateTimeOffset?, DateTimeOffset?, long>(
                                    new object[] { },
                                    PeriodType.LastNHours,
                                    signalFireContext.FireTimeStamp - TimeSpan.FromMinutes(15),
                                    signalFireContext.FireTimeStamp + TimeSpan.FromMinutes(15),
                                    signalFireContext.WorkCenter.Id
                                );
                            }

                            // Parameters and attachments are supplied as lambdas, so the builder
                            // decides when to compute them. The attachment lambda blocks on the
                            // async builder until it finishes.
                            notificationMessageTaskBuilder.BuildAndScheduleMessages(
                                signalHandler.TransportType,
                                signalHandler.MessageTemplate,
                                signalHandler.Users,
                                () => this.signalHandlerParametersBuilder.BuildParameters(signalFireContext),
                                () => this.signalHandlerAttachmentsBuilder.BuildAttachmentsAsync(signalFireContext, signalHandler).ConfigureAwait(true).GetAwaiter().GetResult(),
                                OnTaskStatusChanged,
                                dashboardWorkCenterParams,
                                $"Signal '{signalHandler.Signal.Name}'"
                            );
                        }
                        // The record copies the signal's name, description and fire time.
                        var signal = Query.SingleOrDefault<SignalEntity>(signalFireContext.SignalId);
                        if (signal is { LogToDatabase: true })
                        {
                            var record = new SignalRecord()
                            {
                                Name = signal.Name,
                                Description = signal.Description,
                                Date = signalFireContext.FireTimeStamp
                            };
                            if (signalFireContext.FireSource == SignalFireSource.EventInfo)
                            {
                                // The null-forgiving operator relies on an EventInfo fire carrying
                                // a work center.
                                record.DriverIdentifier = signalFireContext.WorkCenter!.DriverIdentifier;
                            }
                        }
                    }
                );
            }
            catch (Exception e)
            {
                logger.LogError(e, "Error handling signal event. {SignalId}", signalFireContext.SignalId);
            }
        }

        /// <summary>
        /// The decimal id is the counter instance name, so the same handler always maps to the same
        /// counter instance.
        /// </summary>
        private string GetCounterInstanceName(long id)
        {
            return $"{id}";
        }

        /// <summary>
        /// Ignores tasks whose CustomData is not a TaskHandlerInfo. For the rest, it notifies
        /// subscribers first and then updates counters.
        /// </summary>
        protected void OnTaskStatusChanged(TaskBase task)
        {
            if (task.CustomData is TaskHandlerInfo taskHandlerInfo)
            {
                var id = taskHandlerInfo.HandlerId;
                lock (lockObj)
                {
                    if (cache.ContainsKey(id))
                    {
                        var connectionIds = cache[id];
                        // Passes a copy of the connection set, so a later Subscribe or Unsubscribe
                        // cannot change the collection handed to the hub.
                        DorsanexHub.InvokeFilterd(hubContext, "onSignalHandlerTaskStatusChanged", connectionIds.ToArray(), id
                        );
                    }
                }

                switch (task.Status)
                {
                    case Base.TaskRunner.TaskStatus.InQueue:
                        // nedded time for waiting in the processing queue
                        taskInQueueElapsedTimeCounter[GetCounterInstanceName(id)].RawValue = task.InQueueTime;
                        break;
                    case Base.TaskRunner.TaskStatus.Running:
                        // just change task status
                        break;
                    case Base.TaskRunner.TaskStatus.Completed:
                        // nedded time for executing
                        taskRunningElapsedTimeCounter[GetCounterInstanceName(id)].RawValue = task.RunningTime;
                        completeTasksCounter[GetCounterInstanceName(id)].Increment();
                        break;
                    case Base.TaskRunner.TaskStatus.Error:
                        // nedded time for executing
                        taskRunningElapsedTimeCounter[GetCounterInstanceName(id)].RawValue = task.RunningTime;
                        errorTasksCounter[GetCounterInstanceName(id)].Increment();
                        break;
                }
            }
        }

        /// <summary>
        /// Creates the set on the first subscription for a handler. Because it is a HashSet,
        /// subscribing the same connection twice is harmless.
        /// </summary>
        public void Subscribe(long signalHandlerId, string connectionId)
        {
            lock (lockObj)
            {
                if (!cache.ContainsKey(signalHandlerId))
                {
                    cache.Add(signalHandlerId, new HashSet<string>());
                }
                cache[signalHandlerId].Add(connectionId);
            }
        }

        /// <summary>
        /// A single connection may be subscribed to several handlers, so every set is searched.
        /// </summary>
        public void Unsubscribe(string connectionId)
        {
            var connectionIndexToRemove = new List<long>();
            lock (lockObj)
            {
                // Matching keys are collected first and removed in a second loop, because removing
                // dictionary entries while enumerating it would throw.
                foreach (var item in cache)
                {
                    if (item.Value.Contains(connectionId))
                    {
                        connectionIndexToRemove.Add(item.Key);
                    }
                }
                foreach (var id in connectionIndexToRemove)
                {
                    var set = cache[id];
                    set.Remove(connectionId);
                    // Dropping empty sets keeps the map from holding handler ids with no
                    // listeners, and OnTaskStatusChanged then skips them.
                    if (set.Count == 0)
                    {
                        cache.Remove(id);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a handler to the signal the model names and gives the model the new handler's id.
        /// </summary>
        public void CreateHandler(SignalHandlerDto viewModel)
        {
            // The id of the new entity is written back before UpdateHandler runs, because
            // UpdateHandler loads the handler by viewModel.Id.
            viewModel.Id = new NotificationSignalHandler(Query.Single<SignalEntity>(viewModel.SignalId)).Id;
            UpdateHandler(viewModel);
        }

        public void UpdateHandler(SignalHandlerDto viewModel)
        {
            var handler = Query.Single<NotificationSignalHandler>(viewModel.Id);
            handler.Name = viewModel.Name;
            handler.Description = viewModel.Description;
            // The numeric transport value is cast straight to the messenger enum without any range
            // check.
            handler.TransportType = (global::DORSANEX.Messenger.Client.Models.MessageTransportType)viewModel.TransportType;
            handler.MessageTemplate = Query.SingleOrDefault<MessageTemplate>(viewModel.MessageTemplateId);

            // clean related reports
            foreach (var setting in handler.ExcelReportSettings.ToArray())
            {
                setting.Remove();
            }
            // add new
            if (viewModel.EmailHandlerReportSettings != null)
            {
                handler.ExcelReportSettings.AddRange(viewModel.EmailHandlerReportSettings.Select(x => new ExcelNotificationReportSettings()
                {
                    Period = x.Period,
                    Count = x.Count,
                    EndTime = x.EndTime,
                    TemplateSettings = x.TemplateSettings,
                    ReportTemplateId = x.TemplateGuid,
                    SplitReportByDepartments = x.SplitReportByDepartments
                }));
            }
        }

        public void RemoveHandler(long id)
        {
            var entity = Query.Single<NotificationSignalHandler>(id);
            entity.Remove();
        }

        public void AddUsersToSignalHandler(long signalHandlerId, long[] userIds)
        {
            // A null or empty id array does nothing and does not check that the handler exists.
            if (userIds == null || !userIds.Any())
            {
                return;
            }

            var signalHandler = Query.All<NotificationSignalHandler>()
                .FirstOrDefault(h => h.Id == signalHandlerId);

            if (signalHandler == null)
            {
                throw new InvalidOperationException(Base.ResourceManager.GetString("signalHandlerNotFound"));
            }

            var usersToAdd = userStore.GetUsersQuery<Security.User>(false).Where(c => userIds.Contains(c.Id));
            // Every id must resolve to a user. With ids 4 and 7 and only user 4 present, the count
            // 1 differs from the length 2, so the method throws and adds no one.
            if (usersToAdd.Count() != userIds.Length)
            {
                throw new InvalidOperationException(Base.ResourceManager.GetString("userNotFound"));
            }

            signalHandler.Users.AddRange(usersToAdd);
        }

        public void RemoveUsersFromSignalHandler(long signalHandlerId, long[] userIds)
        {
            if (userIds == null || !userIds.Any()) return;

            var signalHandler = Query.All<NotificationSignalHandler>()
                .FirstOrDefault(h => h.Id == signalHandlerId);

            if (signalHandler == null)
            {
                throw new InvalidOperationException(Base.ResourceManager.GetString("signalHandlerNotFound"));
            }

            // Unlike AddUsersToSignalHandler, there is no count check here, so ids that match no
            // user are skipped without error.
            var usersToRemove = userStore.GetUsersQuery<Security.User>(false).Where(c => userIds.Contains(c.Id));

            foreach (var user in usersToRemove)
            {
                signalHandler.Users.Remove(user);
            }
        }
    }

    /// <summary>
    /// Carried in a task's CustomData. HandlerId selects both the subscriber set and the counter
    /// instances in OnTaskStatusChanged.
    /// </summary>
    public class TaskHandlerInfo
    {
        public long HandlerId { get; set; }

        public TaskRecepeintInfo[] Recepeints { get; set; }
    }

    public class TaskRecepeintInfo
    {
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Patronymic { get; set; }

        public string? Destination { get; set; }

        /// <summary>
        /// Joins surname then name with one space, leaving out Patronymic. Surname "S" and Name "N"
        /// give "S N".
        /// </summary>
        public string To => $"{Surname} {Name}";
    }
}
