/*
 * Runs a multiline task's subtasks in order and returns one result slot per original subtask.
 * Consecutive subtasks of the same type, either technology create-or-update or
 * product-with-version create-or-update, are first merged into one pack task, and each resulting
 * task goes to the handler chosen by the resolver. Version conflicts are retried and other
 * exceptions become fail results. Pack results are spread back so slot positions still match the
 * input, and any failure blanks the successful slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Extensions.Logging;

using DORSANEX.Core.ImportExport;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MultilineTaskHandler : XmlTaskHandlerBase
    {
        private readonly ITaskHandlerResolver taskHandlerResolver;
        private readonly XmlTaskFactory factory;
        private readonly ILogger<MultilineTaskHandler> logger;

        public override XmlTaskResultBase Process(XmlTaskBase task)
        {
            if (task is MultilineTaskXml multilineTaskXml)
            {
                bool errors = false;
                var size = multilineTaskXml.Tasks.Length;
                var results = new XmlTaskResultBase[size];

                // Groups
                var tasks = new List<XmlTaskBase>();
                // typeof(object) marks that no run is open; otherwise this holds the type of the
                // subtasks collected in taskGroup.
                var currPackType = typeof(object);
                var taskGroup = new List<XmlTaskBase>();
                // Records how many original subtasks each pack stands for, so a pack that returns
                // a single result can fill that many slots.
                var packSizes = new Dictionary<XmlTaskBase, int>();
                // The lambda reads currPackType and taskGroup at call time, so it must run before
                // the group is cleared or the type is switched. A run of one subtask is passed on
                // unchanged, and an empty group throws.
                Func<XmlTaskBase> CreateGroupTask = () => {
                    if (taskGroup.Count > 1) {
                        XmlTaskBase xmlTask;
                        if (currPackType == typeof(CreateOrUpdateTechnologyXmlTask))
                            xmlTask = new TechnologyPackXmlTask(taskGroup.Select(t => ((CreateOrUpdateTechnologyXmlTask)t).Technology));
                        else
                            xmlTask = new ProductWithVersionPackXmlTask(taskGroup.Select(pv => new ProductWithVersionXml((CreateOrUpdateProductWithVersionTaskXml)pv)));

                        xmlTask.Initialize(null, factory);
                        packSizes[xmlTask] = taskGroup.Count;
                        return xmlTask;
                    }
                    else if (taskGroup.Count > 0)
                        return taskGroup[0];

                    throw new InvalidOperationException();
                };

                // Example: T, T, P, X, T, where T is a technology task, P a product-with-version
                // task and X anything else, becomes Pack(T,T), P, X, T. Only the first entry is a
                // pack, and packSizes holds 2 for it.
                foreach (var subTask in multilineTaskXml.Tasks)
                {
                    if (subTask is CreateOrUpdateTechnologyXmlTask ||
                        subTask is CreateOrUpdateProductWithVersionTaskXml)
                    {
                        if (subTask.GetType() == currPackType)
                            taskGroup.Add(subTask);
                        else
                        {
                            if (currPackType != typeof(object))
                            {
                                // Add saved group into tasks list
                                tasks.Add(CreateGroupTask());
                                taskGroup.Clear();
                            }

                            taskGroup.Add(subTask);
                            currPackType = subTask.GetType();
                        }
                    }
                    else
                    {
                        // If set of operations on products or technologies is ended
                        if (currPackType != typeof(object))
                            tasks.Add(CreateGroupTask());

                        tasks.Add(subTask);

                        if (taskGroup.Count > 0)
                        {
                            taskGroup.Clear();
                            currPackType = typeof(object);
                        }
                    }
                }
                // Add last group into tasks list
                if (currPackType != typeof(object))
                    tasks.Add(CreateGroupTask());

                // Handle tasks
                var i = 0;
                foreach (var subTask in tasks)
                {
                    XmlTaskResultBase result = null;

                    // Each VersionConflictException retries the same subtask. On the fourth
                    // failure curr reaches 4, which exceeds attempts and rethrows, so a subtask
                    // runs at most four times and the exception then escapes the whole multiline
                    // task.
                    var attempts = 3;
                    var curr = 0;
                    bool retry;
                    do {
                        retry = false;
                        try {
                            result = taskHandlerResolver.Resolve(subTask).Process(subTask);

                        } catch (VersionConflictException) {
                            retry = true;
                            curr++;
                            logger.LogError($"Attempt {curr} of inner task handling failed with version exception");
                            if (curr > attempts) {
                                throw;
                            }
                        } catch (Exception e) {
                            result = new XmlTaskResultFail(e.Message, e.StackTrace);
                            errors = true;
                        }
                    } while (retry);

                    // Add pack tasks results
                    if (subTask is IPackTask && result is XmlTaskResultCollection packResults)
                    {
                        foreach(var packResult in packResults)
                            results[i++] = packResult;
                    }
                    else if (subTask is IPackTask)
                    {
                        for (var k = 0; k < packSizes[subTask]; k++)
                            results[i++] = result;
                    }
                    else
                        results[i++] = result;
                }

                // Once any subtask has failed, every slot that is not a fail result becomes an
                // empty result. Unless IgnoreErrors is set, the collection is then thrown inside
                // the partial-fail exception.
                var collection = new XmlTaskResultCollection();
                for (var j = 0; j < size; j++)
                    collection.Add(errors && !(results[j] is XmlTaskResultFail) ? new XmlTaskEmptyResult() : results[j]);

                if(errors && !multilineTaskXml.IgnoreErrors)
                    throw new XmlTaskPartialFailException(collection);

                return collection;
            }

            throw new NotSupportedException(task.GetType().Name);
        }

        public MultilineTaskHandler(XmlTaskResultSerializer resultSerializer, ITaskHandlerResolver taskHandlerResolver, XmlTaskFactory factory, ILogger<MultilineTaskHandler> logger) : base(resultSerializer)
        {
            this.taskHandlerResolver = taskHandlerResolver ?? throw new ArgumentNullException(nameof(taskHandlerResolver));
            this.factory = factory;
            this.logger = logger;
        }
    }
}
