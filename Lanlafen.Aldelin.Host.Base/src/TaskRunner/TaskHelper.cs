/*
 * Builds task data for display. GetTaskStatuses lists every TaskStatus value with a localized
 * name. GetTaskInfo counts the tasks of one task type held by a TaskRunner, grouped by state, and
 * adds a count of stored entities of a second type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Contracts;

namespace Lanlafen.Aldelin.Host.Base.TaskRunner
{
    public class TaskHelper
    {
        private readonly TaskRunner taskRunner;

        public TaskHelper(TaskRunner taskRunner)
        {
            this.taskRunner = taskRunner;
        }

        /// <summary>
        /// Each item's Id is the numeric enum value, so Id runs from 0 for New to 5 for Error. Name
        /// is looked up in resources by a key that follows the pattern taskStatus plus the member
        /// name. Enum holds the member name itself.
        /// </summary>
        public IEnumerable<SelectItem<long>> GetTaskStatuses()
        {
            return new[]
                   {
                       new SelectItem<long>
                       {
                           Id = Convert.ToInt64(TaskStatus.New),
                           Name = Host.Base.ResourceManager.GetString("taskStatusNew"),
                           Enum = nameof(TaskStatus.New)
                       },
                       new SelectItem<long>
                       {
                           Id = Convert.ToInt64(TaskStatus.InQueue),
                           Name = Host.Base.ResourceManager.GetString("taskStatusInQueue"),
                           Enum = nameof(TaskStatus.InQueue)
                       },
                       new SelectItem<long>
                       {
                           Id = Convert.ToInt64(TaskStatus.Running),
                           Name = Host.Base.ResourceManager.GetString("taskStatusRunning"),
                           Enum = nameof(TaskStatus.Running)
                       },
                       new SelectItem<long>
                       {
                           Id = Convert.ToInt64(TaskStatus.Completed),
                           Name = Host.Base.ResourceManager.GetString("taskStatusCompleted"),
                           Enum = nameof(TaskStatus.Completed)
                       },
                       new SelectItem<long>
                       {
                           Id = Convert.ToInt64(TaskStatus.Canceled),
                           Name = Host.Base.ResourceManager.GetString("taskStatusCanceled"),
                           Enum = nameof(TaskStatus.Canceled)
                       },
                       new SelectItem<long>
                       {
                           Id = Convert.ToInt64(TaskStatus.Error),
                           Name = Host.Base.ResourceManager.GetString("taskStatusError"),
                           Enum = nameof(TaskStatus.Error)
                       }
                   };
        }

        /// <summary>
        /// The filter `is T` also matches subclasses of T. Example: executed tasks of type T are 2
        /// Completed, 1 Canceled and 1 Error, with 3 queued and 1 running; the total is 2 + 1 + 1 +
        /// 3 + 1 = 8.
        /// </summary>
        public InformationOnTheTasks GetTaskInfo<T, K>() where T : TaskBase where K : Orm.Entity
        {
            var tasks = taskRunner.GetExecutedTasks().Where(t => t is T).ToArray();
            var canceled = tasks.Count(t => t.Status == TaskStatus.Canceled);
            var complete = tasks.Count(t => t.Status == TaskStatus.Completed);
            var error = tasks.Count(t => t.Status == TaskStatus.Error);

            // Each list is read through its own runner call, so the counts are taken at slightly
            // different moments. The running count is 0 or 1, because GetRunningTasks returns at
            // most one task.
            var schedule = taskRunner.GetScheduleTasks().Count(t => t is T);
            var running = taskRunner.GetRunningTasks().Count(t => t is T);
            
            // TemplatesCount does not depend on T. It counts every stored K entity through
            // Query.All.
            return new InformationOnTheTasks
            {
                CanceledTasksCount = canceled,
                CompleteTasksCount = complete,
                ErrorTasksCount = error,
                InQueueTasksCount = schedule,
                RunningTasksCount = running,
                TotalTasksCount = canceled + complete + error + schedule + running,
                TemplatesCount = Query.All<K>().Count()
            };
        }
    }
}
