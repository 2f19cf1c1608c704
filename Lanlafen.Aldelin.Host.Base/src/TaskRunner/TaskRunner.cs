/*
 * Runs queued tasks one at a time, in FIFO order, on a background loop. Schedule gives new tasks
 * an id, appends them, and starts RunAsync if no loop is active. RunAsync takes tasks off the
 * front, times and executes each one, records its final status and moves it to executedTasks; once
 * the queue is empty it runs Cleanup. lockObject guards the queue, runningTask, isRunning and
 * counter. executedTasks is a concurrent dictionary that is read and changed without the lock.
 * CancelTask and ResetTask move tasks between the queue and executedTasks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.Base.TaskRunner
{
    public class TaskRunner
    {
        private readonly LinkedList<TaskBase> scheduleTasks = [];
        private readonly ConcurrentDictionary<int, TaskBase> executedTasks = [];
        private readonly object lockObject = new();

        /// <summary>
        /// Holds the task being executed, or null between tasks. isRunning is true while a RunAsync
        /// loop is active, which keeps it to at most one loop.
        /// </summary>
        private TaskBase runningTask;
        private bool isRunning;
        private int cleanupInterval = 172800; // Задачи хранятся двое суток.
        /// <summary>
        /// Holds the last id handed out; the first scheduled task gets id 1.
        /// </summary>
        private int counter;
        private readonly ILogger logger;

        /// <summary>  Время, прошедшее с создания задачи (в секундах), после которого она удаляется из списка выполненных.  </summary>
        public int CleanupInterval
        {
            get => cleanupInterval;
            set => cleanupInterval = value;
        }

        public TaskRunner(ILogger<TaskRunner> logger)
        {
            this.logger = logger;
        }

        /// <summary>
        ///     Получить запланированные на выполнение задачи.
        /// </summary>
        /// <returns>Массив запланированных на выполнение задач.</returns>
        public TaskBase[] GetScheduleTasks()
        {
            lock (lockObject)
            {
                return scheduleTasks.ToArray();
            }
        }

        /// <summary>
        ///     Получить задачи, выполняющиеся в настоящее время.
        /// </summary>
        /// <returns>Массив задач, выполняющихся в настоящее время.</returns>
        public TaskBase[] GetRunningTasks()
        {
            lock (lockObject)
            {
                if (runningTask != null)
                {
                    return [runningTask];
                }
            }

            return Array.Empty<TaskBase>();
        }

        /// <summary>
        ///     Получить выполненные задачи.
        /// </summary>
        /// <returns>Массив выполненных задач</returns>
        public TaskBase[] GetExecutedTasks()
        {
            return executedTasks.Values.ToArray();
        }

        public void Schedule(TaskBase task)
        {
            lock (lockObject)
            {
                // Only New tasks get a fresh id, so a task requeued through ResetTask keeps its
                // old id. When the increment reaches int.MaxValue, counter is set back to 1, so
                // int.MaxValue is never used as an id.
                if (task.Status == TaskStatus.New)
                {
                    counter++;
                    if (counter == int.MaxValue)
                    {
                        counter = 1;
                    }

                    task.Id = counter;
                }

                task.Status = TaskStatus.InQueue;
                task.TimeStamp = Stopwatch.GetTimestamp();
                scheduleTasks.AddLast(task);
                // The check and set happen under the same lock that RunAsync uses to clear
                // isRunning when it finds the queue empty. A task added after that point therefore
                // starts a new loop.
                if (!isRunning)
                {
                    isRunning = true;
                    // Starts the loop on the thread pool without awaiting it, so Schedule returns
                    // at once.
                    _ = Task.Run(async () => await RunAsync());
                }
            }
        }

        private async Task RunAsync()
        {
            while (true)
            {
                // Only the dequeue is done under the lock. The task then executes outside it, so
                // Schedule and CancelTask are not blocked while it runs.
                lock (lockObject)
                {
                    if (scheduleTasks.Count == 0)
                    {
                        isRunning = false;
                        break;
                    }

                    runningTask = scheduleTasks.First.Value;
                    scheduleTasks.RemoveFirst();
                }

                try
                {
                    // InQueueTime is measured from the timestamp set in Schedule. TimeStamp is
                    // then reused as the start point for RunningTime.
                    var timestamp = Stopwatch.GetTimestamp();
                    runningTask.InQueueTime = CalculateTime(runningTask.TimeStamp, timestamp);
                    runningTask.TimeStamp = timestamp;
                    runningTask.Status = TaskStatus.Running;
                    // An exception thrown here is caught below. CompleteDate is set only when the
                    // task succeeds.
                    await runningTask.ExecuteAsync();
                    runningTask.CompleteDate = DateTimeOffset.Now;
                    runningTask.RunningTime = CalculateTime(runningTask.TimeStamp, Stopwatch.GetTimestamp());
                    runningTask.Status = TaskStatus.Completed;
                }
                catch (Exception e)
                {
                    logger.LogError(e, $"An error occured while running task. Task Id={runningTask.Id}, type - {runningTask.GetType()}");
                    runningTask.Exception = e;
                    runningTask.RunningTime = CalculateTime(runningTask.TimeStamp, Stopwatch.GetTimestamp());
                    runningTask.Status = TaskStatus.Error;
                }

                // Both completed and failed tasks end up here, keyed by Id.
                executedTasks.TryAdd(runningTask.Id, runningTask);

                // Cleared under the lock so that GetRunningTasks never returns a task that has
                // already moved to executedTasks.
                lock (lockObject)
                {
                    runningTask = null;
                }
            }

            Cleanup();
        }

        private long CalculateTime(long start, long end)
        {
            // Converts Stopwatch ticks to milliseconds, and the cast drops any fraction. Example:
            // with Frequency 10,000,000 and a difference of 25,000,000 ticks, 2.5 s gives 2500.
            return (long)((end - start) / (double)Stopwatch.Frequency * 1000);
        }

        /// <summary>
        ///     Отменить запланированную задачу.
        /// </summary>
        /// <param name="id">Id задачи.</param>
        public void CancelTask(int id)
        {
            // Only tasks still in the queue can be canceled; a running or finished task causes an
            // ArgumentException.
            lock (lockObject)
            {
                var node = FindNode(id);
                if (node is null)
                {
                    throw new ArgumentException(string.Format(ResourceManager.GetString("strQueueDoesntContaintTaskWithIdX"), id));
                }

                node.Value.Status = TaskStatus.Canceled;
                node.Value.CancelDate = DateTimeOffset.Now;
                // The canceled task goes into executedTasks, where ResetTask can find it again.
                executedTasks.TryAdd(node.Value.Id, node.Value);
                scheduleTasks.Remove(node);
            }
        }

        private LinkedListNode<TaskBase> FindNode(int id)
        {
            var task = scheduleTasks.First;
            while (task is not null)
            {
                if (task.Value.Id == id)
                {
                    break;
                }

                task = task.Next;
            }

            return task;
        }

        /// <summary>
        ///     Запланировать задачу повторно.
        /// </summary>
        /// <param name="id">Идентификатор старой задачи.</param>
        public void ResetTask(int id)
        {
            // The task is removed first and then passed to Schedule, which sets its status to
            // InQueue. Its Exception and dates from the previous run are not cleared.
            if (executedTasks.TryRemove(id, out var task))
            {
                Schedule(task);
            }
            else
            {
                throw new ArgumentException(string.Format(ResourceManager.GetString("strTaskWithIdXNotFoundInTasksCollection"), id));
            }
        }

        /// <summary>
        ///     Удалить из списка выполненных задачи, созданные раньше <see cref="CleanupInterval"/> секунд назад.
        /// </summary>
        private void Cleanup()
        {          
            // A task's age is taken from CreatingDate, not from its completion. Removing entries
            // while enumerating a ConcurrentDictionary is allowed.
            var actualTime = DateTimeOffset.Now;

            foreach (var item in executedTasks)
            {
                // Example: with the default 172800 seconds, a task created 49 hours ago is
                // removed, while one created 47 hours ago stays until a later Cleanup.
                if (item.Value.CreatingDate.AddSeconds(CleanupInterval) <= actualTime)
                {
                    executedTasks.TryRemove(item.Key, out _);
                }
            }          
        }
    }
}
