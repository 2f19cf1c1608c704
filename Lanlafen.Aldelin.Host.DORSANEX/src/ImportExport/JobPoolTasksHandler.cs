/*
 * Dispatches an XML import task about job pools to the job pool task service by matching the
 * task's runtime type. It maps the pool returned by the service into an XmlTaskResultJobPool
 * through the base class's Map. Create, create-or-update and update each return such a mapped
 * result, and removal returns null. Any other task type raises NotSupportedException carrying the
 * type's name.
 */
using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport
{
    public class JobPoolTasksHandler : XmlTaskHandlerBase
    {
        private readonly IJobPoolTaskService jobPoolTaskService;

        public JobPoolTasksHandler(
            XmlTaskResultSerializer resultSerializer,
            IJobPoolTaskService jobPoolTaskService)
            : base(resultSerializer)
        {
            // A missing service fails here, at construction, rather than on the first Process
            // call.
            this.jobPoolTaskService = jobPoolTaskService ?? throw new ArgumentNullException("jobPoolTaskService");
        }

        public override XmlTaskResultBase Process(XmlTaskBase task)
        {
            JobPool jobPool;

            switch (task)
            {
                case CreateJobPoolTaskXml createJobPoolTask:
                    jobPool = jobPoolTaskService.CreateJobPool(createJobPoolTask.JobPool);
                    return Map<XmlTaskResultJobPool>(jobPool);
                
                case CreateOrUpdateJobPoolTaskXml createOrUpdateJobPoolTask:
                    jobPool = jobPoolTaskService.CreateOrUpdateJobPool(createOrUpdateJobPoolTask.JobPool);
                    return Map<XmlTaskResultJobPool>(jobPool);

                case UpdateJobPoolTaskXml updateJobPoolTask:
                    // The pool to change is located by OldName, which is passed separately from
                    // the new JobPool data.
                    jobPool = jobPoolTaskService.UpdateJobPool(updateJobPoolTask.OldName, updateJobPoolTask.JobPool);
                    return Map<XmlTaskResultJobPool>(jobPool);
                
                case RemoveJobPoolTaskXml removeJobPoolTask:
                    jobPoolTaskService.RemoveJobPool(removeJobPoolTask.Name);
                    // Removal yields null instead of a result object, so callers of Process must
                    // accept a null result.
                    return null;

                default:
                    throw new NotSupportedException(task.GetType().Name);
            }
        }
    }
}
