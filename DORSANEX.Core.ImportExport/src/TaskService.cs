/*
 * Runs queued tasks one batch at a time on a dedicated worker thread and reports each outcome
 * through events. After Start, the Import.TrackTasks setting drives the service: each true value
 * starts the worker and each false value stops it, both under stateLock. Producers call AddTask
 * from any thread; entries collect in a queue guarded by its own lock, and the worker drains the
 * whole queue at once. Status replays the current running flag to new subscribers and publishes
 * every change.
 */
using System.Threading.Tasks;

namespace DORSANEX.Core.ImportExport;

using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using DependencyInjection;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;

public class TaskService : IRuntimeService, IDisposable
{
    private readonly object stateLock = new object();

    private readonly ILogger logger;
    private readonly IntegrationSettings integrationSettings;
    private readonly IInScopeExecutor<ITaskHandlerResolver> taskHandlerResolver;

    private IDisposable taskTrackSettingSubscription;

    /// <summary>
    /// Both events are disposed and nulled when the worker stops and recreated when it starts;
    /// newTaskEvent is only swapped while holding the queue lock, because AddTask may touch it at
    /// any time.
    /// </summary>
    private ManualResetEvent turnOffEvent = new ManualResetEvent(false);
    private ManualResetEvent newTaskEvent = new ManualResetEvent(false);
    private Thread doThread;
    private readonly Queue<QueueEntry> currentQueue;
    private readonly BehaviorSubject<bool> status = new BehaviorSubject<bool>(false);

    public TaskService(
        IntegrationSettings integrationSettings,
        IInScopeExecutor<ITaskHandlerResolver> taskHandlerResolver,
        ILogger<TaskService> logger)
    {
        this.integrationSettings = integrationSettings;
        this.taskHandlerResolver = taskHandlerResolver;
        this.logger = logger;
        currentQueue = new Queue<QueueEntry>();
    }

    public IObservable<bool> Status => status.AsObservable();

    public event Action<ITaskContext, TaskItem, object> TaskCompleting;
    public event Action<ITaskContext, TaskItem, Exception> TaskFailing;
    public event Action<ITaskContext, ITaskSource, Exception> TaskCreationFailed;

    public RuntimeState State { get; private set; }

    public void AddTask(ITaskContext taskContext, TaskItem taskProvider)
    {
        lock (currentQueue)
        {
            currentQueue.Enqueue(new QueueEntry(taskContext, taskProvider));
            // After a stop the event is null; the entry still waits in the queue, and the next
            // start creates the event already signalled.
            newTaskEvent?.Set();
        }
    }

    public void RaiseTaskCompleting(ITaskContext taskContext, TaskItem taskItem, object result)
    {
        logger.LogInformation("Task '{TaskContext}' by {TimeStamp} complete raising", taskContext, taskItem.TimeStamp);
        TaskCompleting?.Invoke(taskContext, taskItem, result);
        logger.LogInformation("Task '{TaskContext}' by {TimeStamp} complete raised", taskContext, taskItem.TimeStamp);
    }

    public void RaiseTaskFailing(ITaskContext taskContext, TaskItem taskItem, Exception exception)
    {
        logger.LogInformation("Task '{TaskContext}' by {TimeStamp} fail raising", taskContext, taskItem.TimeStamp);
        TaskFailing?.Invoke(taskContext, taskItem, exception);
        logger.LogInformation("Task '{TaskContext}' by {TimeStamp} fail raised", taskContext, taskItem.TimeStamp);
    }

    public void RaiseTaskCreationFailed(ITaskSource source, ITaskContext taskContext, Exception exception)
    {
        logger.LogInformation("Task '{TaskContext}' creation fail raising", taskContext);
        // The event's argument order puts the context before the source, unlike this method's
        // parameters.
        TaskCreationFailed?.Invoke(taskContext, source, exception);
        logger.LogInformation("Task '{TaskContext}' creation fail raised", taskContext);
    }

    public void Start()
    {
        // Calling Start again replaces the earlier subscription instead of adding a second one.
        taskTrackSettingSubscription?.Dispose();
        taskTrackSettingSubscription = integrationSettings.Import.TrackTasks.AsObservable()
            .Subscribe(trackTasks =>
            {
                lock (stateLock)
                {
                    if (trackTasks)
                    {
                        InnerStart();
                    }
                    else
                    {
                        InnerStop();
                    }
                }
            });
    }

    public void Stop()
    {
        lock (stateLock)
        {
            InnerStop();
        }
    }

    private void InnerStart()
    {
        if (State == RuntimeState.Started)
        {
            return;
        }

        if (turnOffEvent == null)
        {
            turnOffEvent = new ManualResetEvent(false);
        }

        lock (currentQueue)
        {
            if (newTaskEvent == null)
            {
                // The event starts signalled when the queue already holds entries, so tasks added
                // while stopped run at once.
                newTaskEvent = new ManualResetEvent(currentQueue.Count > 0);
            }
        }

        doThread = new Thread(Do);
        doThread.Start();
        State = RuntimeState.Started;
        status.OnNext(true);
    }

    private void InnerStop()
    {
        if (State != RuntimeState.Started)
        {
            return;
        }

        if (doThread != null)
        {
            turnOffEvent.Set();
            // Join waits until the worker finishes the batch it is running, so a stop can block
            // for as long as the remaining tasks take.
            doThread.Join();
            doThread = null;

            turnOffEvent.Dispose();
            turnOffEvent = null;
            lock (currentQueue)
            {
                newTaskEvent.Dispose();
                newTaskEvent = null;
            }
        }

        State = RuntimeState.NotStarted;
        status.OnNext(false);
    }

    private void Do()
    {
        // The handles are captured once, and InnerStop disposes the events only after this thread
        // has ended. WaitAny returns the lowest signalled index, so a turn-off signal (index 0)
        // wins over pending work, and the loop continues only while the wake-up came from
        // newTaskEvent (index 1).
        var handles = new WaitHandle[] { turnOffEvent, newTaskEvent };
        var turnOff = WaitHandle.WaitAny(handles) == 1;

        while (turnOff)
        {
            QueueEntry[] queueCopy;

            lock (currentQueue)
            {
                queueCopy = currentQueue.ToArray();
                currentQueue.Clear();
                // The reset happens inside the lock, so a task enqueued after the copy re-signals
                // the event and is picked up on the next pass.
                newTaskEvent.Reset();
            }

            foreach (var entry in queueCopy)
            {
                ProcessingTask(entry.Context, entry.TaskItem);
            }

            turnOff = WaitHandle.WaitAny(handles) == 1;
        }
    }

    private void ProcessingTask(ITaskContext taskContext, TaskItem taskItem)
    {
        try
        {
            XmlTaskResultBase result = null;

            // A VersionConflictException triggers a retry. The count passes the limit on the
            // fourth conflict, so a task runs at most four times before it fails, and any other
            // exception fails it at once.
            var maxCountAttempts = 3;
            int countAttempts = 0;
            bool retryOperation;
            do
            {
                retryOperation = false;
                try
                {
                    logger.LogInformation($"Start execution task '{taskContext}' by {taskItem.TimeStamp}");

                    result = taskHandlerResolver.ExecuteRead(x => x.Resolve(taskItem.Task).Process(taskItem.Task));
                }
                catch (VersionConflictException)
                {
                    retryOperation = true;
                    countAttempts++;

                    logger.LogError("Attempt {AttemptsCount} failed with version exception", countAttempts);
                    if (countAttempts > maxCountAttempts)
                    {
                        throw;
                    }
                }
                catch (Exception e)
                {
                    logger.LogError(e, "Attempt {AttemptsCount} failed with error", countAttempts);
                    throw;
                }
            } while (retryOperation);

            logger.LogInformation("Task '{TaskContext}' by {TimeStamp} completed", taskContext, taskItem.TimeStamp);
            try
            {
                // Exceptions from event handlers are logged and swallowed, so a faulty subscriber
                // cannot stop the worker or turn a completed task into a failed one.
                RaiseTaskCompleting(taskContext, taskItem, result);
            }
            catch (Exception e2)
            {
                logger.LogError(e2, "Error");
            }
        }
        catch (Exception e)
        {
            // Any failure, including the last version conflict, is logged and reported through
            // TaskFailing instead of being thrown out of the worker thread.
            logger.LogError(e, e.Message);
            try
            {
                RaiseTaskFailing(taskContext, taskItem, e);
            }
            catch (Exception e2)
            {
                logger.LogError(e2, "Error");
            }
        }
    }

    /// <summary>
    /// Detaches from the TrackTasks setting and drops all event subscribers.
    /// </summary>
    public void Dispose()
    {
        taskTrackSettingSubscription?.Dispose();
        taskTrackSettingSubscription = null;

        TaskCompleting = null;
        TaskFailing = null;
        TaskCreationFailed = null;
    }

    private class QueueEntry
    {
        public QueueEntry(ITaskContext context, TaskItem taskItem)
        {
            Context = context;
            TaskItem = taskItem;
        }

        public ITaskContext Context { get; }
        public TaskItem TaskItem { get; }
    }
}
