/*
 * Splits production work across several work centers by creating one job per requested equipment,
 * named after the request plus the equipment name and carrying that center's dates and quantity.
 * Both entry points run Validate first and then GetWorkCentersAsync to resolve and access-check
 * the equipment, so a failure at either step happens before any job is written.
 * CreateByExistingAsync also replaces an existing job: it detaches that job's work order items,
 * creates the new jobs with the old job's dependencies and items, and removes the original last.
 */
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using DORSANEX.Core.Services;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;
using Lanlafen.Aldelin.Host.DORSANEX.Planning;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class CreateJobsForWorkCentersService : ICreateJobsForWorkCentersService
{
	private readonly IDatabaseContext dbContext;
	private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
	private readonly IJobService jobService;
	private readonly IAvailabilitySettingsService availabilitySettingsService;
	private readonly IJobDependencyService jobDependencyService;
	private readonly IWorkOrderItemService workOrderItemService;

	public async Task<long[]> CreateAsync(JobCreationWithWorkCentersRequest request, string userSid, CancellationToken cancellationToken)
	{
		Validate(request.WorkCenters, request.ProductionType);
		
		// Keyed by work center id so each equipment entry can find its own dates and quantity; a
		// duplicate id in the request makes ToDictionary throw before any job is created.
		var workCenterList = request.WorkCenters.ToDictionary(x => x.Id);

		var equipmentNameDictionary = await GetWorkCentersAsync(workCenterList, userSid, cancellationToken);
		var newJobIds = new List<long>();
		
		foreach (var equipment in equipmentNameDictionary)
		{
			var data = workCenterList[equipment.Key];
			// The name joins both names, e.g. request name "Batch" and equipment "Press 2" give
			// "Batch (Press 2)".
			var jobCreationRequest = new JobModificationRequest
			{
				ProductionType = request.ProductionType,
				TechnologyStageId = request.TechnologyStageId,
				Comment = request.Comment,
				Name = $"{request.Name} ({equipment.Value.Name})",
				EquipmentId = equipment.Key,
				StartDate = data.StartDate,
				EndDate = data.EndDate,
				ProductionJobData = new ProductionJobRequestData
				{
					ProductVersionId = request.ProductVersionId,
					Quantity = data.Quantity,
				}
			};

			var job = jobService.Create(jobCreationRequest);
			newJobIds.Add(job.Id);
		}

		return newJobIds.ToArray();
	}

	public async Task<long[]> CreateByExistingAsync(long jobId, JobUpdateWithWorkCentersRequest request, string userSid, CancellationToken cancellationToken)
	{
		Validate(request.WorkCenters, request.ProductionType);

		// Only a job that is still New or Scheduled may be split, and only its status is read, not
		// the whole entity.
		var jobStatus = dbContext.Session.Query.All<Job>().Where(x => x.Id == jobId).Select(x => x.Status)
			.FirstOrDefault();

		if (jobStatus != JobStatus.New && jobStatus != JobStatus.Scheduled)
			throw new Exception("Can't create jobs by existing job with status not equals New or Scheduled");

		var workCenterList = request.WorkCenters.ToDictionary(x => x.Id);

		var equipmentNameDictionary = await GetWorkCentersAsync(workCenterList, userSid, cancellationToken);

		// Quantities and work order ids are captured in memory before the items are deleted, so
		// they can be re-added to every new job afterwards.
		var workOrderItems = dbContext.Session.Query.All<WorkOrderItem>().Where(x => x.Job.Id == jobId)
			.Select(x => new {x.Id, x.Quantity, WorkOrderId = x.WorkOrder.Id})
			.ToArray();

		foreach (var workOrderItem in workOrderItems)
		{
			workOrderItemService.Delete(workOrderItem.Id);
		}

		var newJobIds = new List<long>();
		
		foreach (var equipment in equipmentNameDictionary)
		{
			var data = workCenterList[equipment.Key];
			var jobCreationRequest = new JobModificationRequest
			{
				ProductionType = request.ProductionType,
				TechnologyStageId = request.TechnologyStageId,
				Comment = request.Comment,
				DocumentLinks = request.DocumentLinks,
				ReservedComponents = request.ReservedComponents,
				Name = $"{request.Name} ({equipment.Value.Name})",
				EquipmentId = equipment.Key,
				StartDate = data.StartDate,
				EndDate = data.EndDate,
				ProductionJobData = new ProductionJobRequestData
				{
					ProductVersionId = request.ProductVersionId,
					Quantity = data.Quantity,
				}
			};

			var job = jobService.Create(jobCreationRequest);
			var newJobId = job.Id;

			// The original job still exists here, so each new job inherits the same successors and
			// predecessors.
			var nextJobs = jobDependencyService.GetNext(jobId).Select(x => x.Id).ToArray();
			jobDependencyService.AddNext(newJobId, nextJobs);
			
			var previousJobs = jobDependencyService.GetPrevious(jobId).Select(x => x.Id).ToArray();
			jobDependencyService.AddPrevious(newJobId, previousJobs);
			
			// Each new job receives a copy of every captured item with its full quantity, linked
			// to the same work order.
			workOrderItemService.Add(workOrderItems.Select(x => new WorkOrderItemInputModel
			{
				JobId = newJobId,
				Quantity = x.Quantity,
				WorkOrderId = x.WorkOrderId
			}).ToArray());
			
			newJobIds.Add(newJobId);
		}
		
		// Removal must come last, after dependencies were read from this job, and is stamped with
		// the current time and the acting user.
		jobService.Remove(jobId, dateTimeOffsetProvider.Now, userSid);
		return newJobIds.ToArray();
	}

	/// <summary>
	/// Requested ids that are missing or not accessible to the user cause a throw listing them, so
	/// callers can index the result for every requested center.
	/// </summary>
	private async Task<Dictionary<long, IdNameModel>> GetWorkCentersAsync(Dictionary<long, JobCreationWorkCenterModel> workCenterList, string userSid,
		CancellationToken cancellationToken)
	{
		var equipment = await dbContext.Session.Query.All<Equipment>()
			.Where(x => workCenterList
				.Select(x => x.Key)
				.Contains(x.Id))
			.ToArrayAsync(cancellationToken);

		var allowedEquipments = equipment.Where(x => availabilitySettingsService.AvailableForUser(x, userSid))
			.Select(x => new IdNameModel(x.Id, x.Name))
			.ToDictionary(x => x.Id);

		var notExistEquipmentIds = workCenterList.Keys.Except(allowedEquipments.Keys).ToArray();
		if (notExistEquipmentIds.Length > 0)
			throw new JobCreatingWorkCenterNotFoundException(notExistEquipmentIds);

		return allowedEquipments;
	}

	/// <summary>
	/// Request-wide rules are checked first, then each center's dates, and the first violation
	/// throws.
	/// </summary>
	private void Validate(JobCreationWorkCenterModel[] workCenters, ProductionType productionType)
	{
		if (!workCenters.Any())
			throw new ArgumentException("Work center list is empty");

		if (productionType == ProductionType.Maintenance) 
			throw new ArgumentException("Job must be a ProductionJob");

		if (productionType == ProductionType.Adjustment) 
			throw new ArgumentException("You can not split Adjustment job");

		var now = dateTimeOffsetProvider.Now;
		foreach (var workCenter in workCenters)
		{
			if (workCenter.StartDate >= workCenter.EndDate)
				throw new StartDateMustBeLessEndDateException();

			// The bound is now truncated to the minute minus 15 minutes: at 10:07:42 it is
			// 09:52:00, so a start at 09:55 passes and one at 09:50 is rejected.
			var dateMustBeGreaterThan = new DateTimeOffset(now.Year, now.Month, now.Day,
				now.Hour, now.Minute, 0, now.Offset).AddMinutes(-15);

			if (workCenter.StartDate < dateMustBeGreaterThan || workCenter.EndDate < dateMustBeGreaterThan)
				throw new DateMustBeGreaterOrEqualThanException(dateMustBeGreaterThan);
		}
	}

	public CreateJobsForWorkCentersService(
		IDatabaseContext dbContext,
		IDateTimeOffsetProvider dateTimeOffsetProvider,
		IJobService jobService,
		IAvailabilitySettingsService availabilitySettingsService,
		IJobDependencyService jobDependencyService,
		IWorkOrderItemService workOrderItemService)
	{
		this.dbContext = dbContext;
		this.dateTimeOffsetProvider = dateTimeOffsetProvider;
		this.jobService = jobService;
		this.availabilitySettingsService = availabilitySettingsService;
		this.jobDependencyService = jobDependencyService;
		this.workOrderItemService = workOrderItemService;
	}
}
