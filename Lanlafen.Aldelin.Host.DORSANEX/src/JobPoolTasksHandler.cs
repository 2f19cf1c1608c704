/*
 * Dispatches XML job-pool tasks by their concrete type to the job pool task service and maps the
 * resulting job pool into an XML result. Removal yields no result.
 */
using System;
using DORSANEX.Core.ImportExport;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class JobPoolTasksHandler : XmlTaskHandlerBase
	{
		private readonly IJobPoolTaskService jobPoolTaskService;

		public override XmlTaskResultBase Process(XmlTaskBase task)
		{
			JobPool jobPool;

			// Matches on the runtime type of the task. Any task that is not one of the four cases
			// falls through to the NotSupportedException, which names that type.
			switch (task)
			{
				case CreateJobPoolTaskXml create:
					jobPool = jobPoolTaskService.CreateJobPool(create.JobPool);
					return Map<XmlTaskResultJobPool>(jobPool);
				case CreateOrUpdateJobPoolTaskXml createOrUpdate:
					jobPool = jobPoolTaskService.CreateOrUpdateJobPool(createOrUpdate.JobPool);
					return Map<XmlTaskResultJobPool>(jobPool);
				case UpdateJobPoolTaskXml update:
					jobPool = jobPoolTaskService.UpdateJobPool(update.OldName, update.JobPool);
					return Map<XmlTaskResultJobPool>(jobPool);
				case RemoveJobPoolTaskXml remove:
					jobPoolTaskService.RemoveJobPool(remove.Name);
					// Removal returns null instead of a mapped result, so callers must accept a
					// null result.
					return null;
			}

			throw new NotSupportedException(task.GetType().Name);
		}

		public JobPoolTasksHandler(XmlTaskResultSerializer resultSerializer, IJobPoolTaskService jobPoolTaskService) :
			base(resultSerializer)
		{
			// The service is required, so a null dependency fails at construction and not on the
			// first task.
			this.jobPoolTaskService = jobPoolTaskService ?? throw new ArgumentNullException(nameof(jobPoolTaskService));
		}
	}
}
