/*
 * Reacts to job-completed notifications for maintenance jobs. Inside a scoped database context it
 * loads the matching MaintenanceJob and builds a MaintenanceRecord stamped with the provider's
 * current time, the job's equipment and its rule version. The subscription exists only between
 * InnerStart and InnerStop.
 */
using System;
using System.Linq;
using DORSANEX.Core;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.DORSANEX.Planning;

namespace Lanlafen.Aldelin.Host.DORSANEX {

	public class MaintenanceJournalService : RuntimeBase {

		private readonly IJobNotificationService jobNotificationService;
		private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;
		private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
		/// <summary>
		/// Set by InnerStart; the null-conditional dispose in InnerStop copes with a stop that
		/// comes before any start.
		/// </summary>
		private IDisposable subscription;

		private void OnJobCompleted(JobCompletedActionDto dto) {
			// Filters on the notification's own data before any database scope is opened.
			if(dto.Job.ProductionType != Lanlafen.DORSANEX.Host.Contracts.ProductionType.Maintenance) {
				return;
			}

			dbContextExecutor.Execute(dbContext => {
				// SingleOrDefault yields null when no job has this id, which the next check skips,
				// and throws if more than one matches.
				var maintenanceJob = dbContext.Session.Query.All<MaintenanceJob>().SingleOrDefault(x => x.Id == dto.Job.Id);
				if(maintenanceJob != null) {
					var maintenanceRecord = new MaintenanceRecord
						{ Timestamp = dateTimeOffsetProvider.Now, WorkCenter = maintenanceJob.Equipment, MaintenanceJob = maintenanceJob, MaintenanceRuleVersion = maintenanceJob.MaintenanceRuleVersion };
				}
			});
		}

		protected override void InnerStart() {
			subscription = jobNotificationService.Subscribe<JobCompletedActionDto>(OnJobCompleted);
		}

		protected override void InnerStop() {
			subscription?.Dispose();
		}

		public MaintenanceJournalService(IJobNotificationService jobNotificationService, IInScopeExecutor<IDatabaseContext> dbContextExecutor, IDateTimeOffsetProvider dateTimeOffsetProvider) {
			this.jobNotificationService = jobNotificationService;
			this.dbContextExecutor = dbContextExecutor;
			this.dateTimeOffsetProvider = dateTimeOffsetProvider;
		}
	}
}
