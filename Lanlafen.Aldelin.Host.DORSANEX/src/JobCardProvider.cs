/*
 * Builds the job card and detailed card views for a single job id. A job is loaded as a production
 * job or, failing that, as a maintenance job, and is checked against the caller's available work
 * centers. It is then mapped to a JobCardDto through an expression tree that is compiled once.
 * Fill then adds tags, the documentation flag, the current run period, run durations and pool
 * info. GetJobDetailCard pairs that card with details: technology stage, the open operation run,
 * available actions, creator, antenna channel name and pool work center ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Exceptions;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public partial class JobCardProvider
  {
    private readonly IDatabaseContext dbContext;
    private readonly IJobService jobService;
    private readonly IEquipmentDataService equipmentDataService;
    private readonly IWorkCenterStaffGuard workCenterStaffGuard;
    private readonly IJobPoolService jobPoolService;
    private readonly IDateTimeOffsetProvider clock;
    private readonly JobTechnologyOperationRunMapper jobTechnologyOperationRunMapper;
    private readonly IUserStore userStore;
    private readonly JobAvailableActionsProvider jobAvailableActionsProvider;

    /// <summary>
    /// Maps a production job to its card, building nested DTOs only when the related entity exists.
    /// When PosponeReason is set, PostponedAt and PostponedBy must be set too, because both are
    /// read without a null check. The product fields come out null whenever TechnologyStage, its
    /// TechnologyVersion, Technology or Product is missing. For example, a job with no
    /// TechnologyStage gets a null ProductName, ProductCode and MeasureUnit, but still gets a
    /// Production block with PlannedCount and Quantity.
    /// </summary>
    private static readonly Expression<Func<ProductionJob, JobCardDto>> mapProductionJob = x => new JobCardDto {
      Id = x.Id,
      VersionId = x.VersionId,
      Name = x.Name,
      ProductionType = x.ProductionType,
      Status = x.Status,
      SecondaryStatus = x.SecondaryStatus,
      WorkCenter = x.Equipment != null ? new IdNameModel { Id = x.Equipment.Id, Name = x.Equipment.Name } : null,
      PlannedStart = x.PlannedStart,
      PlannedEnd = x.PlannedEnd,
      ActualStart = x.ActualStart,
      ActualEnd = x.ActualEnd,
      Description = x.Description,
      Comment = x.Comment,
      IsImported = x.IsImported,
      ExternalIdentifier = x.ExternalIdentifier,
      EndOperator =  x.EndOperator != null ? new PersonnelInfoDto {
        Id = x.EndOperator.Id,
        SID = x.EndOperator.SID,
        DisplayName = x.EndOperator.DisplayName,
        PersonnelNumber = x.EndOperator.PersonnelNumber
      } : null,
      Postpone = x.PosponeReason != null ? new JobPostponeInfo {
        Reason = new JobOperationRunSuspendReasonDto {
          Id = x.PosponeReason.Id,
          Color = x.PosponeReason.Color,
          Name = x.PosponeReason.Name
        },
        PostponedAt = x.PostponedAt!.Value,
        PostponedBy = new PersonnelInfoDto {
          Id = x.PostponedBy!.Id,
          SID = x.PostponedBy.SID,
          DisplayName = x.PostponedBy.DisplayName,
          PersonnelNumber = x.PostponedBy.PersonnelNumber
        },
        ApprovedBy = x.PostponeApprovedByUser != null ? new PersonnelInfoDto {
          Id = x.PostponeApprovedByUser.Id,
          SID = x.PostponeApprovedByUser.SID,
          DisplayName = x.PostponeApprovedByUser.DisplayName,
          PersonnelNumber = x.PostponeApprovedByUser.PersonnelNumber
        } : null,
        Comment = x.PostponeComment
      } : null,
      Production = new JobCardProductionDto {
        PlannedCount = x.PlannedCount,
        ProductName = x.TechnologyStage != null ? x.TechnologyStage.TechnologyVersion != null ? x.TechnologyStage.TechnologyVersion.Technology != null ? x.TechnologyStage.TechnologyVersion.Technology.ProductVersion.Product != null ? x.TechnologyStage.TechnologyVersion.Technology.ProductVersion.Product.Name : null : null : null : null,
        ProductCode = x.TechnologyStage != null ? x.TechnologyStage.TechnologyVersion != null ? x.TechnologyStage.TechnologyVersion.Technology != null ? x.TechnologyStage.TechnologyVersion.Technology.ProductVersion.Product != null ? x.TechnologyStage.TechnologyVersion.Technology.ProductVersion.Product.Code : null : null : null : null,
        MeasureUnit = x.TechnologyStage != null ? x.TechnologyStage.TechnologyVersion != null ? x.TechnologyStage.TechnologyVersion.Technology != null ? x.TechnologyStage.TechnologyVersion.Technology.ProductVersion.Product != null ? x.TechnologyStage.TechnologyVersion.Technology.ProductVersion.Product.MeasureUnit != null ? x.TechnologyStage.TechnologyVersion.Technology.ProductVersion.Product.MeasureUnit.Symbol : null : null : null : null : null,
        Quantity = new QuantityModel {
          Accepted = x.ActualQuantity.Accepted,
          Undefined = x.ActualQuantity.Undefined,
          Rejected = x.ActualQuantity.Rejected
        },
        Underproduction = x.UnderproductionReason != null ? new JobUnderproductionInfo {
          Reason = new JobUnderproductionReasonDto {
            Id = x.UnderproductionReason.Id,
            Name = x.UnderproductionReason.Name,
            Color = x.UnderproductionReason.Color
          },
          ApprovedBy = x.UnfinishedCompletionApprovedByUser != null ? new PersonnelInfoDto {
            Id = x.UnfinishedCompletionApprovedByUser.Id,
            SID = x.UnfinishedCompletionApprovedByUser.SID,
            DisplayName = x.UnfinishedCompletionApprovedByUser.DisplayName,
            PersonnelNumber = x.UnfinishedCompletionApprovedByUser.PersonnelNumber
          } : null,
          Comment = x.UnderproductionComment
        } : null
      }
    };

    /// <summary>
    /// Same card shape as the production mapping, with the same postpone rules. ProductionType is
    /// fixed to Maintenance rather than read from the job, and the Production block is replaced by
    /// a Maintenance block holding cause, mode and type.
    /// </summary>
    private static readonly Expression<Func<MaintenanceJob, JobCardDto>> mapMaintenanceJob = x => new JobCardDto {
      Id = x.Id,
      VersionId = x.VersionId,
      Name = x.Name,
      ProductionType = ProductionType.Maintenance,
      Status = x.Status,
      SecondaryStatus = x.SecondaryStatus,
      WorkCenter = x.Equipment != null ? new IdNameModel { Id = x.Equipment.Id, Name = x.Equipment.Name } : null,
      PlannedStart = x.PlannedStart,
      PlannedEnd = x.PlannedEnd,
      ActualStart = x.ActualStart,
      ActualEnd = x.ActualEnd,
      Description = x.Description,
      Comment = x.Comment,
      IsImported = x.IsImported,
      ExternalIdentifier = x.ExternalIdentifier,
      EndOperator =  x.EndOperator != null ? new PersonnelInfoDto {
        Id = x.EndOperator.Id,
        SID = x.EndOperator.SID,
        DisplayName = x.EndOperator.DisplayName,
        PersonnelNumber = x.EndOperator.PersonnelNumber
      } : null,
      Postpone = x.PosponeReason != null ? new JobPostponeInfo {
        Reason = new JobOperationRunSuspendReasonDto {
          Id = x.PosponeReason.Id,
          Color = x.PosponeReason.Color,
          Name = x.PosponeReason.Name
        },
        PostponedAt = x.PostponedAt!.Value,
        PostponedBy = new PersonnelInfoDto {
          Id = x.PostponedBy!.Id,
          SID = x.PostponedBy.SID,
          DisplayName = x.PostponedBy.DisplayName,
          PersonnelNumber = x.PostponedBy.PersonnelNumber
        },
        ApprovedBy = x.PostponeApprovedByUser != null ? new PersonnelInfoDto {
          Id = x.PostponeApprovedByUser.Id,
          SID = x.PostponeApprovedByUser.SID,
          DisplayName = x.PostponeApprovedByUser.DisplayName,
          PersonnelNumber = x.PostponeApprovedByUser.PersonnelNumber
        } : null,
        Comment = x.PostponeComment
      } : null,
      Maintenance = new JobCardMaintenanceDto {
        Cause = x.Cause,
        Mode = x.Mode,
        Type = x.Type
      }
    };

    /// <summary>
    /// Compiled once at type initialization and reused on every call. The mapping runs in memory on
    /// an already loaded entity, not as a translated query.
    /// </summary>
    private static readonly Func<ProductionJob, JobCardDto> mapProductionJobCompiled = mapProductionJob.Compile();
    private static readonly Func<MaintenanceJob, JobCardDto> mapMaintenanceJobCompiled = mapMaintenanceJob.Compile();

    public JobCardProvider(
      IDatabaseContext dbContext,
      IJobService jobService,
      IEquipmentDataService equipmentDataService,
      IWorkCenterStaffGuard workCenterStaffGuard,
      IJobPoolService jobPoolService,
      IDateTimeOffsetProvider clock,
      JobTechnologyOperationRunMapper jobTechnologyOperationRunMapper,
      IUserStore userStore,
      JobAvailableActionsProvider jobAvailableActionsProvider)
    {
      this.dbContext = dbContext;
      this.jobService = jobService;
      this.equipmentDataService = equipmentDataService;
      this.workCenterStaffGuard = workCenterStaffGuard;
      this.jobPoolService = jobPoolService;
      this.clock = clock;
      this.jobTechnologyOperationRunMapper = jobTechnologyOperationRunMapper;
      this.userStore = userStore;
      this.jobAvailableActionsProvider = jobAvailableActionsProvider;
    }

    /// <summary>
    /// Each lookup is run once for all card ids, so the data is fetched in bulk rather than per
    /// card. Ids with no entry get defaults: an empty tag array, the default documentation flag,
    /// the default current run period and pool info, and a fresh empty JobRunPeriodsDurationInfo.
    /// Cards must already carry their Id before this is called.
    /// </summary>
    private void Fill(List<JobCardDto> jobCards)
    {
      var ids = jobCards.Select(x => x.Id).ToArray();
      var tags = GetTags(ids);
      var documents = GetDocumentLinkTypes(ids);
      var runPeriods = GetCurrentRunPeriods(ids);
      var runPeriodsDuration = GetRunPeriodsDurations(ids);
      var jobPoolInfo = GetPoolInfo(ids);
      foreach (var jobCard in jobCards) {
        jobCard.Tags = tags.GetValueOrDefault(jobCard.Id) ?? Array.Empty<JobTagDto>();
        jobCard.HasDocumentation = documents.GetValueOrDefault(jobCard.Id);
        jobCard.CurrentRunPeriod = runPeriods.GetValueOrDefault(jobCard.Id);
        jobCard.RunPeriodsDuration = runPeriodsDuration.GetValueOrDefault(jobCard.Id) ?? new JobRunPeriodsDurationInfo();
        jobCard.PoolInfo =  jobPoolInfo.GetValueOrDefault(jobCard.Id);
      }
    }
    
    private JobDetailsDto GetJobDetails(long jobId, CancellationToken cancellationToken)
    {
      var job = Query.Single<Job>(jobId);

      // A present TechnologyStage is assumed to have a TechnologyVersion, since its Id and Name
      // are read without a check.
      var technologyStage = job.TechnologyStage == null ? null : new TechnologyStageDto {
        Id = job.TechnologyStage.Id,
        Name = job.TechnologyStage.Name,
        TechnologyVersion = new IdNameModel {
          Id = job.TechnologyStage.TechnologyVersion.Id,
          Name = job.TechnologyStage.TechnologyVersion.Name
        }
      };

      // The open run is one with no EndTime. If several match, the first returned is used.
      var curruntJobTechOperationRun = Query.All<JobOperationRun>()
        .Where(x => x.Job.Id == jobId)
        .Where(x => x.EndTime == null)
        .FirstOrDefault();
      var curruntJobTechOperationRunDto = curruntJobTechOperationRun != null
        ? jobTechnologyOperationRunMapper.Map(curruntJobTechOperationRun, cancellationToken)
        : null;
      // Uploading a control program is allowed unless the open run's category is PCD. With no open
      // run the DTO is null, the category compares as not PCD, and the result is true.
      var machineRequired = !((curruntJobTechOperationRunDto?.Category == TechnologyOperationCategory.PCD));

      var createdUser = userStore.GetUserInfo(job.CreatedBy);
      // Picks the name of the PCDAntenna device whose Identifier equals the job's ChannelNumber.
      // The result is null when the job has no equipment or no device matches.
      var channelName = job.Equipment?.GetDevices(DriverDeviceClass.PCDAntenna)
        .FirstOrDefault(x => x.Identifier == job.ChannelNumber)?.Name;

      // Finds the pool the job belongs to through its pool item, taking the first if there are
      // several.
      var jobPool = Query.All<JobPoolItem>()
        .Where(x => x.Job.Id == jobId)
        .Select(x => x.JobPool)
        .FirstOrDefault();
      // Flattens the pool structure into work center ids. Each entry contributes its own equipment
      // id, or, when it has none, the ids of every work centre in its group. For example, an entry
      // with equipment 5 plus a group holding centres 7 and 8 yields [5, 7, 8]. Duplicates are
      // kept.
      var jobPoolWorkCenterIds = jobPool?.Structure
        .ToArray()
        .SelectMany(x => x.Equipment is not null ? [x.Equipment.Id] : x.Group.WorkCentres.Select(c => c.Id).ToArray())
        .ToArray();
      // A job outside any pool reports an empty array rather than null.
      jobPoolWorkCenterIds ??= [];

      // The raw run entity and pool are passed here, not their DTOs, together with both statuses
      // and the stage id.
      var actions = jobAvailableActionsProvider.GetAvailableActions(
        job.Status, 
        job.SecondaryStatus, 
        job.TechnologyStage?.Id, 
        curruntJobTechOperationRun,
        jobPool);
      
      // The creator's user info is read without a null check. MachineStatisticsCount is 0 for any
      // job that is not a ProductionJob.
      return new JobDetailsDto {
        TechnologyStage = technologyStage,
        CurrentTechnologyOperationRun = curruntJobTechOperationRunDto,
        ControlProgramCanBeUploaded = machineRequired,
        AvailableActions = actions,
        CreatedBy = new IdNameModel {
          Id = createdUser.Id,
          Name = createdUser.DisplayName
        },
        ChannelName = channelName,
        MachineStatisticsCount = (job as ProductionJob)?.MachineStatisticsCount ?? 0,
        JobPoolWorkCenterIds = jobPoolWorkCenterIds
      };
    }

    /// <summary>
    /// Returns the enriched card for a job the caller may see. Both a missing job and a job on an
    /// unavailable work center raise the same not-found exception.
    /// </summary>
    public JobCardDto GetJobCard(long jobId)
    {
      // Select is deferred, so the id projection is re-enumerated on each Contains call in
      // GuardAccess.
      var workCenterIds = equipmentDataService.GetAvailableEquipments<EquipmentThinModel>()
        .Select(x => x.Id);

      // Jobs with no equipment pass the check. Jobs on a work center outside the available set are
      // reported as not found rather than as forbidden.
      void GuardAccess(Job job)
      {
        if (job.Equipment != null && !workCenterIds.Contains(job.Equipment.Id))
          throw new EntityNotFoundException<Job>(jobId);
      }

      JobCardDto? jobCard = null;
      // The production type is tried first. The maintenance lookup at the next step runs only when
      // this one finds nothing.
      var productionJob = dbContext.Session.Query.SingleOrDefault<ProductionJob>(jobId);
      if (productionJob != null) {
        GuardAccess(productionJob);
        jobCard = mapProductionJobCompiled(productionJob);
      }
      
      if (productionJob == null && dbContext.Session.Query.SingleOrDefault<MaintenanceJob>(jobId) is {} maintenanceJob) {
        GuardAccess(maintenanceJob);
        jobCard = mapMaintenanceJobCompiled(maintenanceJob);
      }
      
      // Reached when the id matches neither job type.
      if (jobCard == null)
        throw new EntityNotFoundException<Job>(jobId);

      // The single card is wrapped in a list so it can go through the same bulk Fill used for many
      // cards.
      List<JobCardDto> jobCards = [jobCard];
      Fill(jobCards);
      return jobCard;
    }

    /// <summary>
    /// GetJobCard runs first so the access check and the not-found error happen before any details
    /// are loaded. GetJobDetails performs no access check of its own.
    /// </summary>
    public JobDetailCardDto GetJobDetailCard(long jobId, CancellationToken cancellationToken = default)
    {
      var job = GetJobCard(jobId);
      var details = GetJobDetails(jobId, cancellationToken);
      return new() {
        Job = job, 
        Details = details
      };
    }
  }
}
