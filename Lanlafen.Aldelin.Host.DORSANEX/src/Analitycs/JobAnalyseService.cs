/*
 * Builds the analytic views of one job: a summary record, its output records with consumed
 * components, foreman and shift names, and the foremen, operators, suspensions, tickets, operation
 * runs and schedule segments that fall into the job's run. Methods keyed by a job id load the job
 * first and return an empty query when it is missing or not of the kind the view needs;
 * GetJobSummary returns null instead. Time windows run from the job's actual start to its actual
 * end, and the current time from the injected provider is used for whichever bound is unset.
 * Database rows are shaped into result types through the mapper's configuration.
 */
using System;
using System.Linq;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;
using Lanlafen.Aldelin.Host.DORSANEX.JobAnalyse;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;

using Lanlafen.Orm;
using static AutoMapper.QueryableExtensions.Extensions;
using System.Linq.Expressions;
using Lanlafen.Aldelin.Host.Security;


namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

public class JobAnalyseService : IJobAnalyseService
{
    private readonly IDatabaseContext dbContext;
    /// <summary>
    /// Supplies schedule segments for a piece of equipment and the name given to time between
    /// shifts.
    /// </summary>
    private readonly IScheduleAnalyticService scheduleAnalyticService;
    private readonly IJobService jobService;
    /// <summary>
    /// Supplies a job's run periods, used both for actual durations and for the suspend list.
    /// </summary>
    private readonly IJobRunPeriodService runPeriodService;
    /// <summary>
    /// Its map configuration is passed to every ProjectTo call in this class.
    /// </summary>
    private readonly JobAnalyseMapper mapper;
    /// <summary>
    /// Read for the current time. It fills an unset actual start or end and is passed as the
    /// snapshot to duration calculation.
    /// </summary>
    private readonly IDateTimeOffsetProvider timeProvider;
    private readonly IEquipmentDataService equipmentDataService;

    /// <summary>
    /// Returns null when the job does not exist or the query yields no row. The query pairs the job
    /// with its production and maintenance records, and the projection treats either side as
    /// possibly null. A job without production gets the "maintenance" resource string as its name,
    /// Undefined production type and no Production block. The channel name is looked up before the
    /// query and captured into the projection. The actual duration is computed after the row is
    /// read.
    /// </summary>
    public JobAnalyse.JobSummary GetJobSummary(long jobId)
    {
        // Captured once on entry and passed as the snapshot when the actual duration is computed
        // at the end.
        var jobSnapshot = timeProvider.Now;

        var maintenanceString = ResourceManager.GetString("maintenance");
        // Only a query is built here; rows are read at FirstOrDefault below.
        var jobs = jobService.Get()
                     .LeftJoin(jobService.GetProduction(), 
                     x => x, 
                     y => y, 
                     (x, y) => new {j = x, p = y})
                      .LeftJoin(jobService.GetMaintenance(), 
                      x => x.j, 
                      y => y, 
                      (x, y) => new {j = x.j, p = x.p, m = y})
                      .Where(x => x.j.Id == jobId);

        // Loaded separately because the channel lookup needs the job's equipment and channel
        // number before the projection runs. A missing job ends the call with null.
        var jobEntity = jobService.Get(jobId);
        if (jobEntity is null) return null;

        // A job without equipment has no channels. In that case, or when no channel's number
        // matches the job's ChannelNumber, channelName stays null.
        var channels = jobEntity.Equipment is null
                       ? Array.Empty<ChannelDetailInfo>()
                       : equipmentDataService.GetFor<EquipmentWithChannelsModel>(jobEntity.Equipment.Id).ChannelInfoList;
        var channelName = channels.FirstOrDefault(x => x.ChannelNumber == jobEntity.ChannelNumber)?.ChannelName;

        // PlannedDuration is in milliseconds and is 0 unless both planned bounds are set; a plan
        // from 08:00 to 10:30 gives 9,000,000. Postpone reason, approving users, product,
        // technology and maintenance map to null when the referenced record is null.
        var result = jobs.Select(x => new JobAnalyse.JobSummary
                     {
                         Id = x.j.Id,
                         Name = x.p != null ? x.p.Name : maintenanceString,
                         ProductionType = x.p != null ? x.p.ProductionType : ProductionType.Undefined,
                         EquipmentName = x.j.Equipment.Name,
                         EquipmentId = x.j.Equipment.Id,
                         PlannedStart = x.j.PlannedStart,
                         PlannedEnd = x.j.PlannedEnd,
                         ActualStart = x.j.ActualStart,
                         ActualEnd = x.j.ActualEnd,
                         AdjustedStart = x.j.AdjustedStart,
                         AdjustedEnd = x.j.AdjustedEnd,
                         PlannedDuration = x.j.PlannedEnd.HasValue && x.j.PlannedStart.HasValue
                                        ? (x.j.PlannedEnd.Value - x.j.PlannedStart.Value).TotalMilliseconds
                                        : 0,
                         Status = x.j.Status,
                         SecondaryStatus = x.j.SecondaryStatus,
                         Comment = x.j.Comment,
                         Description = x.j.Description,
                         ExternalIdentifier = x.j.ExternalIdentifier,
                         PostponeReason = x.j.PosponeReason == null ? null : new Reason
                                          {
                                              Name = x.j.PosponeReason.Name,
                                              Color = x.j.PosponeReason.Color,
                                              Comment = x.j.PostponeComment,
                                          },
                         UnderproductionReason = x.p.UnderproductionReason == null ? null : new Reason
                                                 {
                                                     Name = x.p.UnderproductionReason.Name,
                                                     Color = x.p.UnderproductionReason.Color,
                                                     Comment = x.p.UnderproductionComment
                                                 },
                         UnorderedStartApprovedByUser = x.j.UnorderedStartApprovedByUser == null ? null : x.j.UnorderedStartApprovedByUser.DisplayName,
                         UnfinishedCompletionApprovedByUser = x.j.UnfinishedCompletionApprovedByUser == null ? null : x.j.UnfinishedCompletionApprovedByUser.DisplayName,
                         OvertimeReasonDurations = x.j.OvertimeReasonDurations.Select(d => new OvertimeReasonDuration
                                                   {
                                                       Reason = new Reason
                                                       {
                                                           Name = d.OvertimeReason.Name,
                                                           Color = d.OvertimeReason.Color
                                                       },
                                                       Duration = d.Duration.TotalMilliseconds
                                                   }),
                         MediaFiles = x.j.MediaFiles.Select(m => new JobAnalyse.MediaFile
                                      {
                                          Id = m.Id,
                                          Description = m.Description,
                                          FileNameOverride = m.FileNameOverride,
                                          FileName = m.Storage.FileName
                                      }),
                         DocumentLinks = x.j.DocumentLinks.Select(d => new DocumentLink
                                         {
                                             Id = d.Id,
                                             DocumentType = d.DocumentType,
                                             Link = d.Link
                                         }),
                         Production = x.p == null
                                      ? null
                                      : new JobSummaryProduction
                                      {
                                          Product = x.p.ProductVersion == null
                                                    ? null
                                                    : new JobSummaryProduct
                                                    {
                                                        ProductId = x.p.ProductVersion.Product.Id,
                                                        ProductName = x.p.ProductVersion.Product.Name,
                                                        ProductVersion = x.p.ProductVersion.VersionNumber,
                                                    },
                                          PlannedQuantity = x.p.PlannedCount,
                                          ActualQuantity = new QuantityModel
                                                           {
                                                               Accepted = x.p.ActualQuantity.Accepted,
                                                               Undefined = x.p.ActualQuantity.Undefined,
                                                               Rejected = x.p.ActualQuantity.Rejected
                                                           },
                                          Technology = x.j.TechnologyStage == null
                                                       ? null
                                                       : new JobSummaryTechnology
                                                       {
                                                           TechnologyId = x.j.TechnologyStage.TechnologyVersion.Technology.Id,
                                                           TechnologyName = x.j.TechnologyStage.TechnologyVersion.Technology.Name,
                                                           TechnologyVersion = x.j.TechnologyStage.TechnologyVersion.VersionNumber,
                                                           TechnologyStageName = x.j.TechnologyStage.Name
                                                       },

                                      },
                         Maintenance = x.m != null
                                       ? new JobSummaryMaintenance
                                       {
                                           Type = x.m.Type,
                                           Cause = x.m.Cause
                                       }
                                       : null,
                         ChannelName = channelName
                     });

        // Executes the query and reads at most one row.
        var summary = result.FirstOrDefault();
        if (summary is null) return null;

        // Stays null for a job that never started. Otherwise it is computed from the job's run
        // periods with Running status at the entry snapshot, in milliseconds.
        summary.ActualDuration = summary.ActualStart.HasValue 
                                 ? RunDurationCalculator.GetRunDuration(runPeriodService.GetByJob(jobId), jobSnapshot, RunPeriodStatus.Running).TotalMilliseconds 
                                 : null;

        return summary;
    }

    /// <summary>
    /// Returns a production job's outputs ordered by timestamp. Each output is filled in memory
    /// with its consumed components, the foremen on shift at its timestamp and the shift name. A
    /// missing or non-production job, or one with no outputs, returns early, before any foreman or
    /// schedule query runs.
    /// </summary>
    public IQueryable<JobOutputDetail> GetOutput(long jobId)
    {
        var jobProduction = jobService.Get(jobId) as ProductionJob;
        if (jobProduction is null)
        {
            return Array.Empty<JobOutputDetail>().AsQueryable();
        }

        // Materialised into an array so the loop below can assign fields on each record.
        var jobOperationOutputs = jobProduction.JobOutputs.OrderBy(x => x.Timestamp)
                                               .ProjectTo<JobOutputDetail>(mapper.GetMapConfiguration())
                                               .ToArray();

        if (jobOperationOutputs.Length == 0)
        {
            return jobOperationOutputs.AsQueryable();
        }
        
        // A missing actual bound is replaced by the current time, so a running job's window
        // reaches up to now.
        var start = jobProduction.ActualStart ?? timeProvider.Now;
        var end = jobProduction.ActualEnd ?? timeProvider.Now;
        // Foreman shifts for the job's work center within the window are loaded once and matched
        // to each output in memory.
        var foremans = dbContext.Session.Query.All<ForemanShift>()
                                .Where(x => x.WorkCenter == jobProduction.Equipment)
                                .WhichIntersectPeriod(start, end).ToArray();

        // Every shift name id in the database is requested, so the filter excludes no shift by
        // name.
        var filter = new ScheduleFilter()
        {
            Period = new(start, end), 
            ShiftNameIds = dbContext.Session.Query.All<ShiftName>().Select(x => x.Id).ToArray()
        };
        
        var scheduleSegments = scheduleAnalyticService.GetScheduleSegments(jobProduction.Equipment.Id, filter);

        // Consumption rows are grouped by output id. GetConsumed returns nothing for jobs without
        // a technology stage, so outputs of such jobs all get empty consumption arrays.
        var consumptionOfOutput = GetConsumed(jobId).GroupBy(cc => cc.JobOutputId)
                                                    .ToDictionary(gr => gr.Key, gr => gr.ToArray());
        foreach (var jobOperationOutput in jobOperationOutputs)
        {
            // An output with no consumption rows gets an empty array rather than null.
            if (!consumptionOfOutput.TryGetValue(jobOperationOutput.Id,  out var consumption))
                consumption = Array.Empty<ComponentConsumptionDetail>();
            jobOperationOutput.ComponentConsumption = consumption;
            // Joins, with ", " and in name order, the foremen whose shift began at or before the
            // timestamp and ends at or after it or has no end. Shifts of B and A both covering the
            // timestamp give "A, B"; no match gives an empty string.
            jobOperationOutput.ForemanName = string.Join(", ",
                foremans.Where(m=>m.Start <= jobOperationOutput.Timestamp && (m.End == null || m.End >= jobOperationOutput.Timestamp))
                        .OrderBy(m=>m.Foreman.DisplayName)
                        .Select(m=>m.Foreman.DisplayName));
            // Takes the first segment whose bounds include the timestamp, inclusive at both ends.
            // A segment without a shift takes the schedule service's break-between-shifts name.
            var segment = scheduleSegments.FirstOrDefault(x => x.Start <= jobOperationOutput.Timestamp && x.End >= jobOperationOutput.Timestamp);
            jobOperationOutput.ShiftName = segment.Shift?.ShiftName ?? scheduleAnalyticService.BreakBetweenShiftsName;
        }

        return jobOperationOutputs.AsQueryable();
    }

    /// <summary>
    /// Returns foreman shifts on the job's work center, filtered by WhichIntersectPeriod over the
    /// job's actual period. The query is returned unexecuted.
    /// </summary>
    public IQueryable<ForemanPeriod> GetForemen(long jobId)
    {
        var job = jobService.Get(jobId);
        if (job is null)
        {
            return Array.Empty<ForemanPeriod>().AsQueryable();
        }

        var start = job.ActualStart ?? timeProvider.Now;
        var end = job.ActualEnd ?? timeProvider.Now;


        return dbContext.Session.Query.All<ForemanShift>()
                      .Where(x => x.WorkCenter == job.Equipment)
                      .WhichIntersectPeriod(start, end)
                      .ProjectTo<ForemanPeriod>(mapper.GetMapConfiguration());
    }

    /// <summary>
    /// Works like GetForemen, but over personal shifts matched on the job's equipment.
    /// </summary>
    public IQueryable<OperatorPeriod> GetOperators(long jobId)
    {
        var job = jobService.Get(jobId);
        if (job is null)
        {
            return Array.Empty<OperatorPeriod>().AsQueryable(); 
        }
        
        var start = job.ActualStart ?? timeProvider.Now;
        var end = job.ActualEnd ?? timeProvider.Now;

        return dbContext.Session.Query.All<PersonalShift>()
                        .Where(x => x.Equipment == job.Equipment)
                        .WhichIntersectPeriod(start, end)
                        .ProjectTo<OperatorPeriod>(mapper.GetMapConfiguration());
    }

    /// <summary>
    /// Returns only run periods with Suspended status. The job lookup only makes an unknown id
    /// return empty.
    /// </summary>
    public IQueryable<SuspendPeriod> GetSuspends(long jobId)
    {
        var job = jobService.Get(jobId);
        if (job is null)
        {
            return Array.Empty<SuspendPeriod>().AsQueryable();
        }

        return runPeriodService.GetByJob(jobId)
                               .Where(x => x.Status == RunPeriodStatus.Suspended)
                               .ProjectTo<SuspendPeriod>(mapper.GetMapConfiguration());
    }

    /// <summary>
    /// Returns tickets on the job's equipment, filtered by WhichIntersectPeriod over the same
    /// actual period as the other lists.
    /// </summary>
    public IQueryable<TicketPeriod> GetTickets(long jobId)
    {
        var job = jobService.Get(jobId);
        if (job is null)
        {
            return Array.Empty<TicketPeriod>().AsQueryable();
        }

        var start = job.ActualStart ?? timeProvider.Now;
        var end = job.ActualEnd ?? timeProvider.Now;
        return dbContext.Session.Query.All<Ticket>()
                               .Where(x=> x.Equipment == job.Equipment)
                               .WhichIntersectPeriod(start, end )
                               .ProjectTo<TicketPeriod>(mapper.GetMapConfiguration());
    }

    /// <summary>
    /// Returns a ticket's stage records in start date order. There is no existence check, so an
    /// unknown ticket id yields an empty query.
    /// </summary>
    public IQueryable<TicketStagePeriod> GetTicketDetail(long ticketId)
    {
        return dbContext.Session.Query.All<TicketStageRecord>()
                        .Where(r=>r.Ticket.Id == ticketId)
                        .OrderBy(x=>x.StartDate)
                        .ProjectTo<TicketStagePeriod>(mapper.GetMapConfiguration());
    }

    /// <summary>
    /// Lists the operation runs of a production job that has a technology stage, ordered by start
    /// time. Each run gets its actual duration in milliseconds and, for NC program operations, the
    /// planned program version. Any other job gives an empty result.
    /// </summary>
    public IQueryable<JobOperationRunPeriod> GetOperations(long jobId)
    {
        if (jobService.Get(jobId) is not ProductionJob job || job.TechnologyStage == null)
        {
            return Array.Empty<JobOperationRunPeriod>().AsQueryable();
        }

        // One snapshot is shared by all rows so their durations are measured at the same instant.
        var snapshot = timeProvider.Now;

        var infos = dbContext.Session.Query.All<JobOperationRun>()
                      .Where(x => x.Job == job)
                      .OrderBy(x => x.StartTime)
                      .ProjectTo<JobOperationRunPeriod>(mapper.GetMapConfiguration())
                      .ToArray();

        foreach (var jobOperationRunPeriod in infos)
        {
            // Run periods are read from the entity fetched again by id, one lookup per row; n runs
            // cost n extra queries.
            jobOperationRunPeriod.ActualDuration =
                RunDurationCalculator.GetRunDuration(dbContext.Session.Query.Single<JobOperationRun>(jobOperationRunPeriod.Id).JobRunPeriods, snapshot, RunPeriodStatus.Running).TotalMilliseconds;

            if (jobOperationRunPeriod.OperationCategory == TechnologyOperationCategory.NcProgram)
            {
                // Stays null when no NC program run exists with this id. NcProgram is then null,
                // as it is when the planned version has no control program.
                var programVersion = dbContext.Session
                    .Query.SingleOrDefault<NcProgramJobTechnologyOperationRun>(jobOperationRunPeriod.Id)
                    ?.GetPlannedProgramVersion();

                jobOperationRunPeriod.NcProgram = programVersion?.ControlProgram == null
                                                      ? null
                                                      : new NcProgramJobOperationRunPeriod
                                                      {
                                                          ProgramName = programVersion.ControlProgram.Name,
                                                          ProgramId = programVersion.ControlProgram.Id,
                                                          ProgramVersionNumber = programVersion.VersionNumber,
                                                          ProgramVersionId = programVersion.Id,
                                                      };
            }
        }
        
        return infos.AsQueryable();
    }

    /// <summary>
    /// Returns the data input items of one operation run, matched by run id without checking that
    /// the run exists.
    /// </summary>
    public IQueryable<JobOperationRunInputField> GetOperationInputFields(long operationRunId)
    {
        return dbContext.Session.Query.All<DataInputItem>()
                        .Where(d => d.DataInputJobTechnologyOperationRun.Id == operationRunId)
                        .ProjectTo<JobOperationRunInputField>(mapper.GetMapConfiguration());
    }

    /// <summary>
    /// Returns the equipment's schedule segments from the job's actual start to its actual end, or
    /// to now if it has not ended. A missing job, a job without equipment or one that never started
    /// gives an empty result.
    /// </summary>
    public IQueryable<JobScheduleShiftInfo> GetSchedule(long jobId)
    {
        var jobEntity = jobService.Get(jobId);
        if (jobEntity is null or { Equipment: null } or {ActualStart: null})
        {
            return Array.Empty<JobScheduleShiftInfo>().AsQueryable();
        }

        var start = jobEntity.ActualStart.Value;
        var end = jobEntity.ActualEnd ?? timeProvider.Now;
        var filter = new ScheduleFilter()
        {
            Period = new(start, end), 
            ShiftNameIds = dbContext.Session.Query.All<ShiftName>().Select(x => x.Id).ToArray()
        };
        var segments = scheduleAnalyticService.GetScheduleSegments(jobEntity.Equipment.Id, filter);
        var nonWorkingTimeName = scheduleAnalyticService.BreakBetweenShiftsName;
        // Ids are positions in the segment sequence, so three segments get 0, 1 and 2; they are
        // unique only within one call. Segments without a shift take the break-between-shifts
        // name.
        return segments.Select((x, idx) => new JobScheduleShiftInfo()
                       {
                           Id = idx,
                           Start = x.Start,
                           End = x.End,
                           ShiftName = x.Shift?.ShiftName ?? nonWorkingTimeName
                       }).AsQueryable();
    }

    /// <summary>
    /// Flattens the components consumed by all outputs of a production job with a technology stage
    /// into one query. Any other job gives an empty result, which GetOutput then turns into empty
    /// consumption for every output.
    /// </summary>
    public IQueryable<ComponentConsumptionDetail> GetConsumed(long jobId)
    {
        if (jobService.Get(jobId) is not ProductionJob jobProduction || jobProduction.TechnologyStage == null)
        {
            return Array.Empty<ComponentConsumptionDetail>().AsQueryable();
        }

        return jobProduction.JobOutputs.Where(o => o.Job.Id == jobId)
                            .SelectMany(o => o.ComponentConsumption)
                            .ProjectTo<ComponentConsumptionDetail>(mapper.GetMapConfiguration());
    }

    /// <summary>
    /// Stores the injected services as given, with no null checks.
    /// </summary>
    public JobAnalyseService(
        IDatabaseContext dbContext,
        IScheduleAnalyticService scheduleAnalyticService,
        IJobService jobService,
        IJobRunPeriodService runPeriodService,
        JobAnalyseMapper jobAnalyseMapper, 
        IDateTimeOffsetProvider timeProvider,
        IEquipmentDataService equipmentDataService)
    {
        this.dbContext = dbContext;
        this.scheduleAnalyticService = scheduleAnalyticService;
        this.jobService = jobService;
        this.runPeriodService = runPeriodService;
        this.mapper = jobAnalyseMapper;
        this.timeProvider = timeProvider;
        this.equipmentDataService = equipmentDataService;
    }
}
