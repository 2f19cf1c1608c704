/*
 * Keeps two opposite tags on each affected job in line with whether all of its predecessor jobs
 * are completed. InnerStart subscribes to job-completed and dependency-changed notifications, and
 * InnerStop disposes those subscriptions. Each handler runs its work through the in-scope executor
 * and resolves the dependency and tag services from that scope's provider. It then passes each job
 * to be rechecked to CheckPrevCompleted, which reads the job's predecessors and sets the matching
 * tag.
 */
using DORSANEX.Core;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using System;
using System.Collections.Generic;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.DORSANEX.Planning;
using System.Linq;
using DORSANEX.Core.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Lanlafen.Aldelin.Host.DORSANEX {
	
	public class JobAutoTagService : RuntimeBase {

		private readonly IJobNotificationService jobNotificationService;
		private readonly IInScopeExecutor<IServiceProvider> inScopeExecutor;

		/// <summary>
		/// Holds the handles created in InnerStart so that InnerStop can dispose them; clearing the
		/// list afterwards means a later start begins with no stale handles.
		/// </summary>
		private List<IDisposable> subscriptions = new();

		/// <summary>
		/// Removes the opposite tag before adding the matching one. A job with no predecessors
		/// makes Any return false, so it gets AllPrevOperationsCompleted.
		/// </summary>
		private static void CheckPrevCompleted(IServiceProvider serviceProvider, long jobId) {
			var jobDependencyService = serviceProvider.GetRequiredService<IJobDependencyService>();
			var jobTagService = serviceProvider.GetRequiredService<IJobTagService>();

			var anyPrevNotCompleted = jobDependencyService.GetPrevious(jobId).Any(j => j.Status != Lanlafen.DORSANEX.Host.Contracts.JobStatus.Completed);
			if(anyPrevNotCompleted) {
				jobTagService.RemoveTag(jobId, JobTagService.AllPrevOperationsCompleted);
				jobTagService.AddTag(jobId, JobTagService.HasUncompletedPrevOperations);
			} else {
				jobTagService.RemoveTag(jobId, JobTagService.HasUncompletedPrevOperations);
				jobTagService.AddTag(jobId, JobTagService.AllPrevOperationsCompleted);
			}

		}

		/// <summary>
		/// A job finishing can only change the predecessor state of the jobs after it, so only
		/// GetNext results are rechecked; ToArray loads them before any tags change.
		/// </summary>
		private void OnJobCompleted(JobCompletedActionDto dto) {
			inScopeExecutor.Execute(serviceProvider => {
				var jobDependencyService = serviceProvider.GetRequiredService<IJobDependencyService>();
				var nextJobs = jobDependencyService.GetNext(dto.Job.Id).ToArray();

				foreach(var nextJob in nextJobs) {
					CheckPrevCompleted(serviceProvider, nextJob.Id);
				}

			});
		}

		private void OnJobDependencyChanged(JobDependencyChangedActionDto dto) {
			inScopeExecutor.Execute(serviceProvider => {
				var jobDependencyService = serviceProvider.GetRequiredService<IJobDependencyService>();
				var job = dto.Job;

				// For a completed job the handler returns here, so neither its own tags nor its
				// successors' tags are recomputed.
				if(job.Status == Lanlafen.DORSANEX.Host.Contracts.JobStatus.Completed) {
					return;
				}

				// Previous means this job's predecessors changed, so the job itself is rechecked;
				// Next means its successors' predecessor sets changed, so each successor is
				// rechecked. Any other mode does nothing.
				switch(dto.DependencyMode) {
					case DependencyMode.Previous:
						CheckPrevCompleted(serviceProvider, job.Id);
						break;
					case DependencyMode.Next:
						var nextJobs = jobDependencyService.GetNext(job.Id).ToArray();
						foreach(var nextJob in nextJobs) {
							CheckPrevCompleted(serviceProvider, nextJob.Id);
						}

						break;
				}
			});
		}

		protected override void InnerStart() {
			subscriptions.Add(jobNotificationService.Subscribe<JobCompletedActionDto>(OnJobCompleted));
			subscriptions.Add(jobNotificationService.Subscribe<JobDependencyChangedActionDto>(OnJobDependencyChanged));
		}

		protected override void InnerStop() {
			foreach(var subscription in subscriptions) {
				subscription?.Dispose();
			}
			subscriptions.Clear();
		}

		public JobAutoTagService(IJobNotificationService jobNotificationService, IInScopeExecutor<IServiceProvider> inScopeExecutor) {
			this.jobNotificationService = jobNotificationService;
			this.inScopeExecutor = inScopeExecutor;
		}
	}
}
