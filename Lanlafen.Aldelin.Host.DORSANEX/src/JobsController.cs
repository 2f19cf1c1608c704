/*
 * Provides the job HTTP API under api/[controller] for signed-in users. Each action reads route or
 * body values, adds the current user's id or SID and the injected clock, and delegates to
 * dependency, planning, card or job services. Grid actions pass a service query plus posted
 * GridRequestOptions to ToGridRequestResult. Shop-floor transitions call the job service first and
 * then re-read the job detail card, so the response shows the new state. Planning edits demand
 * ManagePlanning and adjustments demand AdjustJobs; the other actions rely only on the class-level
 * Authorize.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Linq;
using System.Threading.Tasks;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Security;
using DORSANEX.Core.Services;
using DORSANEX.Core.Settings;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.Planning;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
#pragma warning disable SA1129
// ReSharper disable RedundantNameQualifier
    [Authorize]
    [Route("api/[controller]")]
    public partial class JobsController : Controller
    {
        private readonly IDatabaseContext dbContext;
        private readonly IJobService jobService;
        private readonly IJobDependencyService jobDependencyService;
        private readonly IEquipmentDataService equipmentDataService;
        private readonly IProductionInfoDataService productionInfoDataService;
        private readonly IJobOperationRunService operationRunService;
        private readonly ApprovalService approvalService;
        private readonly JobMapper jobMapper;
        /// <summary>
        /// Supplies the instant stamped on each job transition; some actions also take a separately
        /// injected clock, used only for approver checks.
        /// </summary>
        private readonly IDateTimeOffsetProvider timeProvider;
        private readonly ICurrentUserProvider userProvider;

        /// <summary>
        /// Stores the injected services for use by every action; the assignments are independent,
        /// so their order does not matter.
        /// </summary>
        public JobsController(
            IDatabaseContext dbContext,
            IJobService jobService,
            IJobDependencyService jobDependencyService,
            IJobOperationRunService operationRunService,
            IEquipmentDataService equipmentDataService,
            IProductionInfoDataService productionInfoDataService,
            ApprovalService approvalService,
            JobMapper jobMapper,
            IDateTimeOffsetProvider timeProvider,
            ICurrentUserProvider userProvider)
        {
            this.dbContext = dbContext;
            this.productionInfoDataService = productionInfoDataService;
            this.equipmentDataService = equipmentDataService;
            this.jobService = jobService;
            this.jobDependencyService = jobDependencyService;
            this.operationRunService = operationRunService;
            this.jobMapper = jobMapper;
            this.timeProvider = timeProvider;
            this.userProvider = userProvider;
            this.approvalService = approvalService;
        }

        /// <summary>
        /// dependencyMode from the route selects which kind of dependency-free jobs the service
        /// lists for jobId; the posted grid options then shape that set.
        /// </summary>
        [HttpPost("{jobId}/dependencyFreeGrid/{dependencyMode}")]
        public GridRequestResult<JobDependencyViewModel> GetDependencyFreeGrid(
            long jobId,
            DependencyMode dependencyMode,
            [FromBody] GridRequestOptions gridOptions)
        {
            return jobDependencyService
                .GetDependencyFree(jobId, dependencyMode)
                .ToGridRequestResult(gridOptions);
        }

        /// <summary>
        /// Lists the jobs recorded as predecessors of jobId; GetNextGrid below is its mirror for
        /// successors.
        /// </summary>
        [HttpPost("{jobId}/previousGrid")]
        public GridRequestResult<JobDependencyViewModel> GetPreviousGrid(
            long jobId,
            [FromBody] GridRequestOptions gridOptions)
        {
            return jobDependencyService
                .GetPrevious(jobId)
                .ToGridRequestResult(gridOptions);
        }

        [HttpPost("{jobId}/nextGrid")]
        public GridRequestResult<JobDependencyViewModel> GetNextGrid(
            long jobId,
            [FromBody] GridRequestOptions gridOptions)
        {
            return jobDependencyService
                .GetNext(jobId)
                .ToGridRequestResult(gridOptions);
        }

        /// <summary>
        /// Records the posted job ids as predecessors of jobId in one service call; duplicate or
        /// repeated ids are left to the dependency service.
        /// </summary>
        [HttpPost("{jobId}/addPrevious")]
        [Demand(DORSANEXPermission.ManagePlanning)]
        public void AddPriviousJobs(long jobId, [FromBody] long[] previousJobs)
        {
            jobDependencyService.AddPrevious(jobId, previousJobs);
        }

        /// <summary>
        /// Mirror of the predecessor action: the posted ids become successors of jobId.
        /// </summary>
        [HttpPost("{jobId}/addNext")]
        [Demand(DORSANEXPermission.ManagePlanning)]
        public void AddNextJobs(long jobId, [FromBody] long[] nextJobs)
        {
            jobDependencyService.AddNext(jobId, nextJobs);
        }

        /// <summary>
        /// Removes the posted predecessor links; RemoveNextJobs below does the same for successors.
        /// </summary>
        [HttpPost("{jobId}/removePrevious")]
        [Demand(DORSANEXPermission.ManagePlanning)]
        public void RemovePreviousJobs(long jobId, [FromBody] long[] previousJobs)
        {
            jobDependencyService.RemovePrevious(jobId, previousJobs);
        }

        [HttpPost("{jobId}/removeNext")]
        [Demand(DORSANEXPermission.ManagePlanning)]
        public void RemoveNextJobs(long jobId, [FromBody] long[] nextJobs)
        {
            jobDependencyService.RemoveNext(jobId, nextJobs);
        }

        /// <summary>
        /// Collects the work-centre ids a stage may run on. Ids of directly linked equipment come
        /// first, in StageEquipments order. Then every centre from linked groups that is not yet
        /// listed is appended. Example: direct equipment gives [5] and a group holds centres 5 and
        /// 7, so the result is [5, 7].
        /// </summary>
        private long[] GetAvailableWorkCentersByTechnologyStage(TechnologyStage stage)
        {
            // если стадия привязана к рабочему центру, то возвращаем его
            var workCenterIds = stage.StageEquipments
                .Where(se => se.Equipment != null)
                .Select(se => se.Equipment.Id).ToList();

            // если есть группа, то добавляем все рабочие центры из группы
            foreach (var workCenter in stage.StageEquipments
                .Where(se => se.Group != null)
                .SelectMany(se => se.Group.WorkCentres))
            {
                // The Any scan skips a group member already present, whether it was linked
                // directly or came from an earlier group. Its cost grows with list length times
                // group size.
                if (!workCenterIds.Any(eq => eq == workCenter.Id))
                {
                    workCenterIds.Add(workCenter.Id);
                }
            }

            return workCenterIds.ToArray();
        }

        /// <summary>
        /// Resolves the role's load window at the current time and asks the shift-target service
        /// which job ids belong to the current user in that window. It returns cards for those ids.
        /// The jobService parameter is injected per request and shadows the field of the same name.
        /// </summary>
        [HttpGet("{role}/shiftTargetJobCards")]
        public List<JobCardDto> GetShiftTargetJobCards(EquipmentStaffRole role,
            [FromServices]IJobService jobService,
            [FromServices]ShiftTargetService shiftTargetService,
            [FromServices]JobCardProvider jobCardProvider)
        {
            var userId = userProvider.GetCurrentUserId();
            var (start, end) = jobService.GetJobsLoadPeriodHours(role, timeProvider.Now);
            var jobIds = shiftTargetService.GetJobIdsForUser(userId, start, end);
            return jobCardProvider.GetJobCards(jobIds);
        }

        [HttpPost("jobCards")]
        public List<JobCardDto> GetJobCards([FromBody]JobCardFilter filter, [FromServices]JobCardProvider jobCardProvider)
        {
            // The current user's SID is passed as the equipment code, and the card provider
            // applies the posted filter on top of it.
            var equipmentCode = userProvider.GetCurrentUserSid();
            return jobCardProvider.GetJobCards(equipmentCode, filter);
        }

        [HttpGet("{jobId}/jobCard")]
        public JobCardDto GetJobCard(long jobId, [FromServices]JobCardProvider jobCardProvider)
        {
            return jobCardProvider.GetJobCard(jobId);
        }

        /// <summary>
        /// Uses the same role-based load window, but restricts it to one equipment id and to jobs
        /// whose Status is Started. Only their ids reach the card provider.
        /// </summary>
        [HttpGet("GetStartedJobs")]
        public List<JobCardDto> GetStartedJobs(EquipmentStaffRole role, long equipmentId, [FromServices]JobCardProvider jobCardProvider)
        {
            var period = jobService.GetJobsLoadPeriodHours(role, timeProvider.Now);
            // Item1 and Item2 are the start and end of the load window returned above.
            var jobIds = jobService.GetCurrentForEquipment(new[] { equipmentId }, period.Item1, period.Item2)
                .Where(x =>  x.Status == JobStatus.Started)
                .Select(x => x.Id).ToArray();

            return jobCardProvider.GetJobCards(jobIds);
        }

        /// <summary>
        /// The request's cancellation token flows into the card provider, unlike the transition
        /// actions below, which pass CancellationToken.None.
        /// </summary>
        [HttpGet("getJobDetail")]
        public JobDetailCardDto GetJobDetail(long jobId, [FromServices]JobCardProvider jobCardProvider, CancellationToken cancellationToken)
        {
            return jobCardProvider.GetJobDetailCard(jobId, cancellationToken);
        }

        /// <summary>
        /// The signed-in identity's SID serves as the equipment code, so the quantity is scoped to
        /// that identity.
        /// </summary>
        [HttpGet("{jobId}/currentPersonalShiftQuantity")]
        public QuantityModel GetCurrentPersonalShiftQuantity(long jobId)
        {
            var equipmentCode = userProvider.GetCurrentUserSid();
            return jobService.GetCurrentPersonalShiftQuantity(jobId, equipmentCode);
        }

        [HttpGet("getJobsUpdatingProgress")]
        public JobsUpdatingProgress GetJobsUpdateProgress([FromServices] IJobNotificationService jobNotificationService)
        {
            return jobNotificationService.GetJobsUpdatingProgress();
        }

        /// <summary>
        /// The tuple elements are named start and end here. The service then lists the next
        /// available jobs for the equipment within that window.
        /// </summary>
        [HttpGet("getNextAvailableJobIds/{role}/{equipmentId}")]
        public long[] GetNextAvailableJobIds(EquipmentStaffRole role, long equipmentId)
        {
            (DateTimeOffset start, DateTimeOffset end) period = jobService.GetJobsLoadPeriodHours(role, timeProvider.Now);
            return jobService.GetNextAvailableJobIds(equipmentId, period.start, period.end);
        }

        [HttpGet("isCurrentOperationOvertimed/{jobId}")]
        public ActionResult<bool> IsCurrentOperationOvertimed(long jobId)
        {
            // Reads the clock once and passes that instant, so the overtime check is made against
            // a single moment.
            var now = timeProvider.Now;
            return jobService.IsCurrentOperationOvertimed(jobId, now);
        }

        [HttpGet("getMediaInfosForOperation/{technologyOperationId}")]
        public MediaInfoDto[] GetMediaInfosForOperation(long technologyOperationId)
        {
            return jobService.GetMediaInfosForOperation(technologyOperationId);
        }

        [HttpGet("getMediaInfos/{jobId}")]
        public MediaInfoDto[] GetMediaInfos(long jobId)
        {
            return jobService.GetMediaInfos(jobId);
        }

        /// <summary>
        /// The run is loaded here as a data-input run and mapped without a cancellation token.
        /// </summary>
        [HttpGet("getInputFields/{technologyOperationRunId}")]
        public DataInputDto GetInputFields(long technologyOperationRunId, [FromServices]JobTechnologyOperationRunMapper runMapper)
        {
            var operationRun = dbContext.Session.Query.SingleOrDefault<DataInputJobTechnologyOperationRun>(technologyOperationRunId);
            return runMapper.MapInputFields(operationRun, CancellationToken.None);
        }

        [HttpGet("getNcProgramOperationRun/{technologyOperationRunId}")]
        public ControlProgramOperationRunDto GetNcProgramOperationRun(long technologyOperationRunId, [FromServices]JobTechnologyOperationRunMapper runMapper)
        {
            return runMapper.GetNcProgramOperationRun(technologyOperationRunId);
        }

        /// <summary>
        /// Creates the job from the request and returns only its new id.
        /// </summary>
        [HttpPost("create")]
        [Demand(DORSANEXPermission.ManagePlanning)]
        public long Create([FromBody] JobModificationRequest request)
        {
            var job = jobService.Create(request);
            return job.Id;
        }

        /// <summary>
        /// Creation for several work centres runs asynchronously, carries the caller's SID, and
        /// returns the id array produced by the service.
        /// </summary>
        [HttpPost("createForWorkCenters")]
        [Demand(DORSANEXPermission.ManagePlanning)]
        public Task<long[]> CreateForWorkCenters(
            [FromBody] JobCreationWithWorkCentersRequest request,
            [FromServices] ICreateJobsForWorkCentersService createJobsForWorkCentersService, CancellationToken cancellationToken)
        {
            return createJobsForWorkCentersService.CreateAsync(request, userProvider.GetCurrentUserSid(), cancellationToken);
        }

        /// <summary>
        /// Uses the same service as creation but builds from the existing jobId; the caller's SID
        /// is passed along.
        /// </summary>
        [HttpPost("updateForWorkCenters/{jobId}")]
        [Demand(DORSANEXPermission.ManagePlanning)]
        public Task<long[]> UpdateForWorkCenters(
            long jobId,
            [FromBody] JobUpdateWithWorkCentersRequest request,
            [FromServices] ICreateJobsForWorkCentersService createJobsForWorkCentersService, CancellationToken cancellationToken)
        {
            return createJobsForWorkCentersService.CreateByExistingAsync(jobId, request, userProvider.GetCurrentUserSid(), cancellationToken);
        }

        /// <summary>
        /// Forwards the whole batch of timing requests in one asynchronous call and returns the
        /// service's list unchanged.
        /// </summary>
        [HttpPost("getPlanningTimeInfo")]
        [Demand(DORSANEXPermission.ManagePlanning)]
        public Task<IReadOnlyList<JobPlanningTimeInfo>> GetPlanningTimeInfo(
            [FromBody] JobPlanningTimeInfoRequest[] requests,
            [FromServices] IJobPlanningTimeInfoService jobPlanningTimeInfoService, CancellationToken cancellationToken)
        {
            return jobPlanningTimeInfoService.GetAsync(requests, cancellationToken);
        }

        [HttpPost("update/{jobId}")]
        [Demand(DORSANEXPermission.ManagePlanning)]
        public long Update(long jobId, [FromBody] JobModificationRequest request)
        {
            // The route id overwrites any Id in the body, so the route alone decides which job is
            // updated.
            request.Id = jobId;
            var job = jobService.Update(request);
            return job.Id;
        }

        [HttpPost("remove/{jobId}")]
        [Demand(DORSANEXPermission.ManagePlanning)]
        public void Remove(long jobId)
        {
            // Removal records the current instant and the caller's SID with the job id.
            var currentUserSID = userProvider.GetCurrentUserSid();
            jobService.Remove(jobId, timeProvider.Now, currentUserSID);
        }

        /// <summary>
        /// Needs AdjustJobs rather than ManagePlanning; the id and request pass through unchanged.
        /// </summary>
        [HttpPost("adjust/{jobId}")]
        [Demand(DORSANEXPermission.AdjustJobs)]
        public void Adjust(long jobId, [FromBody]JobAdjustmentRequest request)
        {
            jobService.Adjust(jobId, request);
        }

        /// <summary>
        /// Steps run in this order. The approver is resolved from the posted credentials with the
        /// injected clock, and the trailing true is passed as-is. The start is then applied,
        /// stamped with timeProvider and the channel number. Finally the detail card is re-read so
        /// the response carries the post-start state.
        /// </summary>
        [HttpPost("start/{jobId}")]
        public JobDetailCardDto Start(long jobId, [FromBody] StartJobModel startJobModel, [FromServices] JobCardProvider jobCardProvider, [FromServices]IDateTimeOffsetProvider clock)
        {
            var currentUserSID = userProvider.GetCurrentUserSid();
            var approverSID = approvalService.GetApproverSID(startJobModel.Credentials, currentUserSID, clock.Now, true);
            jobService.Start(jobId, timeProvider.Now, currentUserSID, approverSID, startJobModel.ChannelNumber);
            return jobCardProvider.GetJobDetailCard(jobId, CancellationToken.None);
        }

        [HttpPost("suspend/{jobId}/{suspendReasonId}")]
        public JobDetailCardDto Suspend(long jobId, long suspendReasonId, [FromBody] SuspendJobDto dto, [FromServices] JobCardProvider jobCardProvider)
        {
            var currentUserSID = userProvider.GetCurrentUserSid();
            // Blank comments become null before the service call: "  " becomes null, while "jam"
            // stays "jam".
            var suspendComment = string.IsNullOrWhiteSpace(dto.SuspendComment) ? null : dto.SuspendComment;
            jobService.Suspend(jobId, timeProvider.Now, currentUserSID, suspendReasonId, suspendComment);
            return jobCardProvider.GetJobDetailCard(jobId, CancellationToken.None);
        }

        /// <summary>
        /// Resume takes no approver; the job is resumed at the current instant under the caller's
        /// SID, and the refreshed card is returned.
        /// </summary>
        [HttpPost("resume/{jobId}")]
        public JobDetailCardDto Resume(long jobId, [FromServices] JobCardProvider jobCardProvider)
        {
            var currentUserSID = userProvider.GetCurrentUserSid();
            jobService.Resume(jobId, timeProvider.Now, currentUserSID);
            return jobCardProvider.GetJobDetailCard(jobId, CancellationToken.None);
        }

        /// <summary>
        /// The approver comes from OperatorLoginModel, and blank overtime comments are turned into
        /// null. UnderproductionComment is passed exactly as posted, and the Reschedule flag is
        /// forwarded too.
        /// </summary>
        [HttpPost("complete/{jobId}")]
        public JobDetailCardDto Complete(long jobId, [FromBody] CompleteJobDto complete, [FromServices] JobCardProvider jobCardProvider, [FromServices]IDateTimeOffsetProvider clock)
        {
            var currentUserSID = userProvider.GetCurrentUserSid();
            var approverSID = approvalService.GetApproverSID(complete.OperatorLoginModel, currentUserSID, clock.Now, true);
            var jobOvertimeComment = string.IsNullOrWhiteSpace(complete.JobOvertimeComment) ? null : complete.JobOvertimeComment;
            jobService.Complete(jobId, timeProvider.Now, currentUserSID, approverSID, complete.LastOperationOvertimeReasonId, complete.JobOvertimeReasons, jobOvertimeComment, complete.UnderproductionReasonId, complete.UnderproductionComment, complete.Reschedule);
            return jobCardProvider.GetJobDetailCard(jobId, CancellationToken.None);
        }

        /// <summary>
        /// The approver comes from ApproverLoginModel and a blank postpone comment becomes null. In
        /// the service call the approver SID is the last argument, after the reason and comment.
        /// </summary>
        [HttpPost("postpone/{jobId}")]
        public JobDetailCardDto Postpone(long jobId, [FromBody]PostponeJobDto postponeJobDto, [FromServices] JobCardProvider jobCardProvider, [FromServices] IDateTimeOffsetProvider clock)
        {
            var currentUserSID = userProvider.GetCurrentUserSid();
            var approverSID = approvalService.GetApproverSID(postponeJobDto.ApproverLoginModel, currentUserSID, clock.Now, true);
            var postponeComment = string.IsNullOrWhiteSpace(postponeJobDto.PostponeComment) ? null : postponeJobDto.PostponeComment;
            jobService.Postpone(jobId, timeProvider.Now, currentUserSID, postponeJobDto.PostponeReasonId, postponeComment, approverSID);
            return jobCardProvider.GetJobDetailCard(jobId, CancellationToken.None);
        }

        /// <summary>
        /// The target equipment comes from the route; the move is stamped with the current instant
        /// and the caller's SID before the card is re-read.
        /// </summary>
        [HttpPost("move/{jobId}/{equipmentId}")]
        public JobDetailCardDto Move(long jobId, long equipmentId, [FromServices]JobCardProvider jobCardProvider)
        {
            var currentUserSID = userProvider.GetCurrentUserSid();
            jobService.Move(jobId, equipmentId, timeProvider.Now, currentUserSID);
            return jobCardProvider.GetJobDetailCard(jobId, CancellationToken.None);
        }

        /// <summary>
        /// The body may be null, in which case overtime?.OvertimeReasonId passes a null reason.
        /// NewCycle, NextCycle and ExitCycle below follow the same pattern, each calling its own
        /// job-service step.
        /// </summary>
        [HttpPost("nextOperation/{jobId}")]
        public JobDetailCardDto NextOperation(long jobId, [FromBody] OvertimeDto overtime, [FromServices]JobCardProvider jobCardProvider)
        {
            var currentUserSID = userProvider.GetCurrentUserSid();
            jobService.NextOperation(jobId, timeProvider.Now, currentUserSID, overtime?.OvertimeReasonId);
            return jobCardProvider.GetJobDetailCard(jobId, CancellationToken.None);
        }

        [HttpPost("newCycle/{jobId}")]
        public JobDetailCardDto NewCycle(long jobId, [FromBody] OvertimeDto overtime, [FromServices]JobCardProvider jobCardProvider)
        {
            var currentUserSID = userProvider.GetCurrentUserSid();
            jobService.StartNewCycle(jobId, timeProvider.Now, currentUserSID, overtime?.OvertimeReasonId);
            return jobCardProvider.GetJobDetailCard(jobId, CancellationToken.None);
        }

        [HttpPost("nextCycle/{jobId}")]
        public JobDetailCardDto NextCycle(long jobId, [FromBody] OvertimeDto overtime, [FromServices]JobCardProvider jobCardProvider)
        {
            var currentUserSID = userProvider.GetCurrentUserSid();
            jobService.NextCycle(jobId, timeProvider.Now, currentUserSID, overtime?.OvertimeReasonId);
            return jobCardProvider.GetJobDetailCard(jobId, CancellationToken.None);
        }

        [HttpPost("exitCycle/{jobId}")]
        public JobDetailCardDto ExitCycle(long jobId, [FromBody] OvertimeDto overtime, [FromServices]JobCardProvider jobCardProvider)
        {
            var currentUserSID = userProvider.GetCurrentUserSid();
            jobService.ExitCycle(jobId, timeProvider.Now, currentUserSID, overtime?.OvertimeReasonId);
            return jobCardProvider.GetJobDetailCard(jobId, CancellationToken.None);
        }

        /// <summary>
        /// Posted items become an Id-to-Value dictionary. Two items sharing an Id make ToDictionary
        /// throw before anything is saved.
        /// </summary>
        [HttpPost("saveOperationData/{operationRunId}")]
        public void SaveOperationData(long operationRunId, [FromBody] DataInputItemDto[] items)
        {
            var currentUserSID = userProvider.GetCurrentUserSid();
            var fields = items.ToDictionary(x => x.Id, x => x.Value);
            operationRunService.SetOperationData(operationRunId, fields, currentUserSID, timeProvider.Now);
        }

        [HttpGet("getControlPrograms/{jobId}")]
        public ControlProgramInfo[] GetControlPrograms(long jobId)
        {
            return jobService.GetAvailableControlPrograms(jobId);
        }

        /// <summary>
        /// Truncates the overtime to whole seconds, so 90.7 s gives 90. Math.Floor rounds a
        /// negative span down, so -0.5 s gives -1.
        /// </summary>
        [HttpGet("getOvertimeDurationSeconds/{jobId}")]
        public long GetOvertimeDurationSeconds(long jobId)
        {
            var now = timeProvider.Now;
            var overtime = jobService.GetJobOvertimeDuration(jobId, now);
            return (long)Math.Floor(overtime.TotalSeconds);
        }

        [HttpGet("isJobUnderproduction/{jobId}")]
        public bool IsJobUnderproduction(long jobId)
        {
            return jobService.IsJobUnderproduction(jobId);
        }

        /// <summary>
        /// Returns a projection of every stage in the given technology version; the query is not
        /// materialised inside this method.
        /// </summary>
        [HttpGet("getAvailableTechnologyStages/{technologyVersionId}")]
        [Demand(DORSANEXPermission.ManagePlanning)]
        public IEnumerable<JobAvailableTechnologyStageModel> GetAvailableTechnologyStages(long technologyVersionId)
        {
            return dbContext.Session.Query.All<TechnologyStage>()
                .Where(s => s.TechnologyVersion.Id == technologyVersionId)
                .Select(s => new JobAvailableTechnologyStageModel(s));
        }

        /// <summary>
        /// Looks up the equipment and the stage by id. A null stage answers TimeSpan.Zero.
        /// Otherwise the planned duration for the requested count, equipment and start time comes
        /// from the production-info service.
        /// </summary>
        [HttpPost("getTechnologyStageDurationAt")]
        [Demand(DORSANEXPermission.ManagePlanning)]
        public TimeSpan GetTechnologyStageDurationAt([FromBody] JobDurationRequest request)
        {
            var equipment = dbContext.Session.Query.Single<Equipment>(request.EquipmentId);
            var technologyStage = dbContext.Session.Query.Single<TechnologyStage>(request.TechnologyStageId);
            if (technologyStage == null)
            {
                return TimeSpan.Zero;
            }

            return productionInfoDataService.GetPlannedDurationAt(technologyStage, request.PlannedCount,
                equipment, request.PlannedStartTime);
        }

        /// <summary>
        /// ignoreErrros is read from the query string and forwarded unchanged with the batch of
        /// requests.
        /// </summary>
        [HttpPost("getAvailablePlanningJobTime")]
        [Demand(DORSANEXPermission.ManagePlanning)]
        public Task<IReadOnlyList<AvailablePlanningTimeSegment>> GetAvailablePlanningJobTime(
            [FromBody] AvailablePlanningJobTimeRequest[] requests,
            [FromQuery] bool ignoreErrros,
            [FromServices] IWorkCenterJobPlanningService workCenterJobPlanningService,
            CancellationToken cancellationToken)
        {
            return workCenterJobPlanningService.GetAvailableTimeAsync(requests, ignoreErrros, cancellationToken);
        }

        /// <summary>
        /// For a known stage, the candidates are its work centres from
        /// GetAvailableWorkCentersByTechnologyStage. An unknown stageId falls back to every
        /// equipment id ordered by name. The equipment service then builds short models for those
        /// ids.
        /// </summary>
        [HttpGet("getAvailableEquipmentsByTechnologyStage/{stageId}")]
        [Demand(DORSANEXPermission.ManagePlanning)]
        public IEnumerable<EquipmentShortModel> GetAvailableEquipmentsByTechnologyStage(long stageId)
        {
            var stage = dbContext.Session.Query.SingleOrDefault<TechnologyStage>(stageId);
            var equipmentIds = stage != null
                ? GetAvailableWorkCentersByTechnologyStage(stage)
                : dbContext.Session.Query.All<Equipment>().OrderBy(e => e.Name).Select(e => e.Id).ToArray();

            return equipmentDataService.GetAvailableEquipments<EquipmentShortModel>(equipmentIds);
        }

        [HttpGet("getJobEditData/{jobId}")]
        [Demand(DORSANEXPermission.ManagePlanning)]
        public ProductionOrMaintenanceJobEditModel GetJobEditData(long jobId)
        {
            // Loads the job by id and lets the mapper shape it for the edit form.
            var job = jobService.Get(jobId);
            return jobMapper.MapToEdit(job);
        }

        /// <summary>
        /// Returns null unless the stage, its version and that version's technology are all
        /// present. Otherwise it returns the three ids linking the stage back to its technology.
        /// </summary>
        [HttpGet("getTechnologyStageLinkInfo/{stageId}")]
        [Demand(DORSANEXPermission.ManagePlanning)]
        public TechnologyStageLinkInfo GetTechnologyStageLinkInfo(long stageId)
        {
            var stage = dbContext.Session.Query.SingleOrDefault<TechnologyStage>(stageId);
            if (stage == null || stage.TechnologyVersion == null || stage.TechnologyVersion.Technology == null)
            {
                return null;
            }

            return new TechnologyStageLinkInfo()
            {
                StageId = stage.Id,
                TechnologyVersionId = stage.TechnologyVersion.Id,
                TechnologyId = stage.TechnologyVersion.Technology.Id
            };
        }

        [HttpGet("getJobData/{jobId}")]
        [Demand(DORSANEXPermission.ManagePlanning)]
        public JobGridDto GetJobData(long jobId)
        {
            // Maps a query narrowed to one id and takes the first row, so an unknown id yields
            // null.
            return jobMapper.MapToJobGridDto(jobService.Get().Where(x => x.Id == jobId)).FirstOrDefault();
        }

        [HttpPost("getJobDatas")]
        [Demand(DORSANEXPermission.ManagePlanning)]
        public GridRequestResult<JobGridDto> GetJobDatas([FromBody] GridRequestOptions gridOptions)
        {
            // Jobs are ordered by descending Id before mapping, which fixes their order before the
            // grid options are applied.
            return jobMapper.MapToJobGridDto(jobService.Get().OrderByDescending(job => job.Id)).ToGridRequestResult(gridOptions);
        }

        /// <summary>
        /// Maintenance jobs get the localised "maintenance" resource string and production jobs
        /// their own Name. Any other type, or a null result from Get, yields null.
        /// </summary>
        [HttpGet("getJobName/{jobId}")]
        public string GetJobName(long jobId)
        {
            var job = jobService.Get(jobId);
            if (job is MaintenanceJob)
            {
                return Base.ResourceManager.GetString("maintenance");
            }

            if (job is ProductionJob productionJob)
            {
                return productionJob.Name;
            }

            return null;
        }

        [HttpPost("findJobs/{externalIdentifier}")]
        [Demand(DORSANEXPermission.ManagePlanning)]
        [Description("Used to find job by external identifier unioned with by the other filter options (DORSANEX-7494)")]
        public JobCompactModel[] FindJobs([FromRoute]string externalIdentifier, [FromBody]GridRequestOptions options)
        {
            // A missing body is replaced by default options, which are converted into filter
            // options for JobCompactModel before the service combines them with the external
            // identifier.
            options = options ?? new GridRequestOptions();
            var filterOptions = options.ToFilterOptions(typeof(JobCompactModel));
            return jobService.FindByAllJobs(externalIdentifier, filterOptions).ToArray();
        }

        /// <summary>
        /// Foreman credentials are checked first to obtain the approver. The quantity, component
        /// consumptions and comment are then recorded against OrderId with the current instant and
        /// the caller's SID.
        /// </summary>
        [HttpPost("appendQuantity")]
        public void AppendQuantity([FromBody]AppendQuantityDto appendQuantityDto, [FromServices]IDateTimeOffsetProvider clock)
        {
            var currentUserSID = userProvider.GetCurrentUserSid();
            var approverSID = approvalService.GetApproverSID(appendQuantityDto.ForemanCredentials, currentUserSID, clock.Now, true);
            jobService.AppendQuantity(appendQuantityDto.OrderId, appendQuantityDto.Quantity, appendQuantityDto.ComponentConsumptions, appendQuantityDto.Comment, approverSID, timeProvider.Now, currentUserSID);
        }

        /// <summary>
        /// Passes the posted work-centre ids straight to the job service and returns its state
        /// array as-is.
        /// </summary>
        [HttpPost("getActiveJobs")]
        public JobStateDto[] GetActiveJobs([FromBody] long[] workCenterIds)
        {
            return jobService.GetActiveJobs(workCenterIds);
        }
    }
// ReSharper restore RedundantNameQualifier
#pragma warning restore SA1129
}
