/*
 * Builds monitoring snapshots for a set of work centers in two forms. The first is a state view
 * that combines equipment data, current machine state, maintenance status and custom context. The
 * second is a jobs view that combines in-progress and scheduled jobs with production quantities.
 * Each public method first resolves the available equipment for the requested ids and then
 * projects one result per returned work center, so an id the equipment service does not return
 * gets no entry. The ProductionQuantityType arrays in each request decide whether quantities come
 * from job records, machine confirmation data or both; a type that is not requested yields zero
 * quantities rather than being left out.
 */
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.DORSANEX.Host.WorkCenterContext;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics;
using MachineStateType = Lanlafen.DORSANEX.Contracts.MachineStateType;

namespace Lanlafen.Aldelin.Host.DORSANEX.WorkCenterMonitoring
{
	public class WorkCenterMonitoringService
	{
		private readonly DorsanexSettings dorsanexSettings;
		private readonly IJobService jobService;
		private readonly IJobOperationRunService operationRunService;
		private readonly IScheduleService scheduleService;
		private readonly IScheduleAnalyticService scheduleAnalyticService;
		private readonly IEquipmentDataService equipmentDataService;
		private readonly EquipmentSummaryService equipmentSummaryService;
		private readonly IProductionConfirmDataService productionConfirmDataService;
		private readonly IWorkCenterContextService workCenterContextService;

		public WorkCenterMonitoringService(
			DorsanexSettings dorsanexSettings,
			IJobService jobService,
			IJobOperationRunService operationRunService,
			IScheduleService scheduleService,
			IScheduleAnalyticService scheduleAnalyticService,
			IEquipmentDataService equipmentDataService,
			EquipmentSummaryService equipmentSummaryService,
			IProductionConfirmDataService productionConfirmDataService,
			IWorkCenterContextService workCenterContextService)
		{
			this.dorsanexSettings = dorsanexSettings;
			this.jobService = jobService;
			this.operationRunService = operationRunService;
			this.scheduleService = scheduleService;
			this.scheduleAnalyticService = scheduleAnalyticService;
			this.equipmentDataService = equipmentDataService;
			this.equipmentSummaryService = equipmentSummaryService;
			this.productionConfirmDataService = productionConfirmDataService;
			this.workCenterContextService = workCenterContextService;
		}

		/// <summary>
		/// Machine state and maintenance lookups are loaded once for all ids and then read per work
		/// center. ToDictionary throws if a source returns the same id twice, and a work center
		/// missing from a lookup gets the default value for that field.
		/// </summary>
		public WorkCenterMonitoringInfo[] GetWorkCenterMonitoringInfo(long[] workCenterIds, DateTimeOffset now)
		{
			var workCenters = this.equipmentDataService.GetAvailableEquipments<EquipmentModel>(workCenterIds).ToArray();
			var machineStateTypeInfo = this.equipmentSummaryService.GetCurrentStateType(workCenterIds)
				.ToDictionary(item => item.Item1, item => item.Item2);
			var maintenanceState = this.jobService.GetMaintenanceState(workCenterIds, now)
				.ToDictionary(item => item.Id, item => item.Maintenance);
			return workCenters.Select(
				workCenter =>
				{
					var machineStateType = machineStateTypeInfo.GetValueOrDefault(workCenter.Id);
					var maintenance = maintenanceState.GetValueOrDefault(workCenter.Id);
					// Custom data is fetched with a separate call for each work center inside the
					// projection.
					var customData = workCenterContextService.GetCustomData(workCenter.Id);
					return new WorkCenterMonitoringInfo
					{
						WorkCenterInfo = workCenter,
						MachineStateType = machineStateType,
						Maintenance = maintenance,
						CustomData = customData
					};
				}).ToArray();
		}

		public JobsMonitoringInfo[] GetJobsMonitoringInfo(JobsMonitoringInfoFilter filter, DateTimeOffset now)
		{
			var workCenters = equipmentDataService.GetAvailableEquipments<EquipmentModel>(filter.WorkCenterIds).ToArray();
			return GetJobsMonitoringInfo(workCenters, filter.JobProductionTypes, filter.ShiftProductionTypes, now);
		}

		/// <summary>
		/// Active and scheduled jobs are fetched in bulk and grouped by work center. Shift totals
		/// and machine-data job totals are queried per work center inside the projection.
		/// </summary>
		private JobsMonitoringInfo[] GetJobsMonitoringInfo(EquipmentModel[] workCenters, ProductionQuantityType[] jobProductionTypes, ProductionQuantityType[] shiftProductionTypes, DateTimeOffset now)
		{
			var workCenterIds = workCenters.Select(workCenter => workCenter.Id).ToArray();

			var activeJobInfoItems = GetActiveJobInfoItems(workCenterIds, jobProductionTypes);
			var scheduledJobItems = GetScheduledJobItems(workCenterIds);
			return workCenters.Select(workCenter =>
			{
				var workCenterId = workCenter.Id;
				// Active job infos are taken from the same grouped items that the loop below
				// updates. When the work center has no in-progress or no scheduled job, the arrays
				// fall back to empty.
				var activeJobInfo = activeJobInfoItems
					.GetValueOrDefault(workCenterId)
					?.Select(item => item.Item2)
					.ToArray() ?? [];
				var scheduledJobs = scheduledJobItems.GetValueOrDefault(workCenterId) ?? [];
				var shiftProductionByJobData = GetShiftProductionByJobData(workCenterId, shiftProductionTypes, now);
				var shiftProductionByMachineData = GetShiftProductionByMachineData(workCenterId, workCenter.MainChannel, shiftProductionTypes, now);
				activeJobInfoItems.GetValueOrDefault(workCenterId)?.ForEach(item =>
				{
					var job = item.Item2;
					var productionByMachineDataModel = new QuantityModel(0, 0, 0);
					// When machine data is not requested for jobs, the job is given an explicit
					// all-zero quantity instead of confirmation totals.
					if (!jobProductionTypes.Contains(ProductionQuantityType.MachineData)) {
						job.ProductionByMachineData = productionByMachineDataModel;
						return;
					}
					// The window runs from the job's actual start up to now. A job without an
					// actual start is queried with from equal to now.
					var from = item.Item1.GetValueOrDefault(now);
					var to = now;
					// Confirmation records on the work center's main channel are summed field by
					// field. For example, records with accepted 5 and 3 and rejected 1 and 0 give
					// Accepted 8 and Rejected 1.
					productionConfirmDataService.Get(workCenterId, workCenter.MainChannel, from, to).ForEach(record => {
						productionByMachineDataModel.Accepted += record.AcceptedQuantity;
						productionByMachineDataModel.Rejected += record.RejectedQuantity;
						productionByMachineDataModel.Undefined += record.UnknownQuantity;
					});
					job.ProductionByMachineData = productionByMachineDataModel;
				});
				return new JobsMonitoringInfo
				{
					WorkCenterId = workCenterId,
					ActiveJobInfo = activeJobInfo,
					ScheduledJobIds = scheduledJobs,
					ShiftProductionByJobData = shiftProductionByJobData,
					ShiftProductionByMachineData = shiftProductionByMachineData,
					AllowUnknownOutput = dorsanexSettings.AllowUnknownOutput.Value
				};
			}).ToArray();
		}

		/// <summary>
		/// Returns in-progress jobs grouped by work center id, each paired with its actual start so
		/// the machine-data window can be computed later. The left join keys both sides on the
		/// entity itself, so a job with no matching ProductionJob still appears, with zero actual
		/// quantity, zero planned count and ProductionType.Undefined. The operation name comes from
		/// the job's run whose EndTime is null: SingleOrDefault gives null when there is none and
		/// throws when there are several. Operation runs are queried once per active job.
		/// </summary>
		private Dictionary<long, (DateTimeOffset?, JobInfo)[]> GetActiveJobInfoItems(long[] workCenterIds, ProductionQuantityType[] jobProductionTypes)
		{
			return jobService.GetByEquipmentList(workCenterIds)
				.Where(job => job.Status == JobStatus.InProgress)
				.LeftJoin(
					Query.All<ProductionJob>(),
					left => left,
					right => right,
					(job, productionJob) => new { Job = job, ProductionJob = productionJob })
				.Select(item => new
				{
					item.Job.Id,
					item.Job.Name,
					item.Job.Status,
					item.Job.SecondaryStatus,
					WorkCenterId = item.Job.Equipment.Id,
					item.Job.ActualStart,
					ActualQuantity = item.ProductionJob != null
						? new QuantityModel
						{
							Accepted = item.ProductionJob.ActualQuantity.Accepted,
							Rejected = item.ProductionJob.ActualQuantity.Rejected,
							Undefined = item.ProductionJob.ActualQuantity.Undefined
						}
						: new QuantityModel(0, 0, 0),
					PlannedQuantity = item.ProductionJob != null ? item.ProductionJob.PlannedCount : 0,
					ProductionType = item.ProductionJob != null ? item.ProductionJob.ProductionType : ProductionType.Undefined
				})
				.GroupBy(job => job.WorkCenterId)
				.ToDictionary(
					group => group.Key,
					group => group.Select(job => (job.ActualStart, new JobInfo
					{
						JobId = job.Id,
						Order = job.Name,
						Operation = operationRunService.GetByJob(job.Id).Where(x=>x.EndTime == null).Select(operationRun => operationRun.TechnologyOperation.Name).SingleOrDefault(),
						Status = job.Status,
						SecondaryStatus = job.SecondaryStatus,
						ProductionType = job.ProductionType,
						ProductionByJobData = jobProductionTypes.Contains(ProductionQuantityType.JobData) ? job.ActualQuantity : new QuantityModel(0, 0, 0),
						ProductionByMachineData = new QuantityModel(0, 0, 0),
						PlannedQuantity = job.PlannedQuantity
					})).ToArray()
				);
		}

		/// <summary>
		/// Scheduled jobs are listed by id only. A work center without any is absent from the
		/// dictionary, and the caller substitutes an empty array.
		/// </summary>
		private Dictionary<long, long[]> GetScheduledJobItems(long[] workCenterIds)
		{
			return this.jobService.GetByEquipmentList(workCenterIds)
				.Where(job => job.Status == JobStatus.Scheduled)
				.GroupBy(job => job.Equipment.Id)
				.ToDictionary(group => group.Key, group => group.Select(job => job.Id).ToArray());
		}

		/// <summary>
		/// Sums operator job outputs for the work center inside the current shift, with Start
		/// inclusive and End exclusive. Returns zeros when job data is not requested for shifts or
		/// when no current shift period exists for now.
		/// </summary>
		private QuantityModel GetShiftProductionByJobData(long workCenterId, ProductionQuantityType[] shiftProductionTypes, DateTimeOffset now)
		{
			if (!shiftProductionTypes.Contains(ProductionQuantityType.JobData))
				return new QuantityModel(0, 0, 0);
			var schedule = scheduleService.GetSchedule(workCenterId);
			decimal accepted = default;
			decimal rejected = default;
			decimal undefined = default;
			var scheduleInterval = scheduleAnalyticService.GetCurrentShiftPeriod(schedule.Id, now);
			if (scheduleInterval != null)
			{
				var outputs = Query.All<OperatorEquipmentJobOutput>()
				.Where(output => output.Job.Equipment.Id == workCenterId &&
								output.Timestamp >= scheduleInterval.Start &&
								output.Timestamp < scheduleInterval.End)
				.Select(output => new QuantityModel(output.Quantity.Accepted, output.Quantity.Undefined, output.Quantity.Rejected))
				.ToArray();
				outputs.ForEach(quantity =>
				{
					accepted += quantity.Accepted;
					rejected += quantity.Rejected;
					undefined += quantity.Undefined;
				});
			}
			return new QuantityModel(accepted, undefined, rejected);
		}

		/// <summary>
		/// Produces the same shift-based totals as the job data variant, but from machine
		/// confirmation records on the given channel. The interval bounds are passed to the service
		/// unchanged, so how records at Start and End are handled depends on that service.
		/// </summary>
		private QuantityModel GetShiftProductionByMachineData(long workCenterId, int channel, ProductionQuantityType[] shiftProductionTypes, DateTimeOffset now)
		{
			if (!shiftProductionTypes.Contains(ProductionQuantityType.MachineData))
				return new QuantityModel(0, 0, 0);
			var schedule = scheduleService.GetSchedule(workCenterId);
			decimal accepted = default;
			decimal rejected = default;
			decimal undefined = default;
			var scheduleInterval = scheduleAnalyticService.GetCurrentShiftPeriod(schedule.Id, now);
			if (scheduleInterval != null) {
				productionConfirmDataService.Get(workCenterId, channel, scheduleInterval.Start, scheduleInterval.End).ForEach(record => {
					accepted += record.AcceptedQuantity;
					rejected += record.RejectedQuantity;
					undefined += record.UnknownQuantity;
				});
			}
			// Zero totals result when no current shift period exists for now.
			return new QuantityModel(accepted, undefined, rejected);
		}
	}
}
