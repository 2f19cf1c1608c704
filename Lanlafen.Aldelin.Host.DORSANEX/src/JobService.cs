/*
 * Manages production and maintenance jobs through their whole life: it builds them from
 * modification requests, places them on equipment in time, starts them, moves them through
 * technology operations and cycles, suspends and postpones them, records produced quantities,
 * completes and removes them, and answers queries about them. Each public command first runs guard
 * methods that read settings, equipment flags, staff roles and approvals. Status and
 * SecondaryStatus are then changed only through InnerChangeStatus, which checks
 * Job.AllowedStatusTransitions and stops the current run period and opens the next one. Operation
 * and cycle runs are then created, completed, suspended or resumed through their services against
 * the job's current run period, and most commands end by registering a notification DTO. Entities
 * come from the shared dbContext session, and most query methods pass through
 * FilterByEquipmentAvailability, so jobs on equipment that is not reported available are hidden
 * from them.
 */
using AutoMapper.QueryableExtensions;
using DORSANEX.Core.Cleaning;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Exceptions;
using DORSANEX.Core.Grid;
using DORSANEX.Core.Security;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using ControlProgramInfo = Lanlafen.DORSANEX.Host.Contracts.ControlProgramInfo;
using ControlProgramSource = Lanlafen.DORSANEX.Host.Contracts.ControlProgramSource;
using DriverDeviceClass = Lanlafen.DORSANEX.Contracts.DriverDeviceClass;
using JobDocumentLinkDto = Lanlafen.DORSANEX.Host.Contracts.JobDocumentLinkDto;
using JobStatus = Lanlafen.DORSANEX.Host.Contracts.JobStatus;
using JobTagDto = Lanlafen.DORSANEX.Host.Contracts.JobTagDto;
using MaintenanceInfo = Lanlafen.DORSANEX.Host.Contracts.MaintenanceInfo;
using MaintenanceType = Lanlafen.DORSANEX.Host.Contracts.MaintenanceType;
using MediaInfoDto = Lanlafen.DORSANEX.Host.Contracts.MediaInfoDto;
using ProductionType = Lanlafen.DORSANEX.Host.Contracts.ProductionType;
using Quantity = Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram.Quantity;
using QuantityModel = Lanlafen.DORSANEX.Host.Contracts.QuantityModel;
using Status = Lanlafen.Aldelin.Host.DORSANEX.Status;
using User = Lanlafen.Aldelin.Host.Security.User;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public partial class JobService: IJobService
    {

        private readonly ILogger logger;
        private readonly IJobCycleRunService cycleService;
        private readonly IJobOperationRunService operationRunService;
        private readonly IJobRunPeriodService runPeriodService;
        private readonly TechnologyStageModelProvider technologyStageModelProvider;
        private readonly IProductionInfoDataService productionInfoDataService;
        private readonly DorsanexSettings dorsanexSettings;
        private readonly IEquipmentDataService equipmentDataService;
        private readonly IEquipmentStaffService equipmentStaffService;
        private readonly IWorkCenterStaffGuard workCenterStaffGuard;
        private readonly IPersonalShiftService personalShiftService;
        private readonly JobMapper jobMapper;
        private readonly IJobComponentMapper jobComponentMapper;
        private readonly Lanlafen.Aldelin.Host.Security.ISecurityPermissionService securityPermissionService;
        private readonly Lanlafen.Aldelin.Host.Security.IUserStore userStore;
        private readonly MediaInfoMapper mediaInfoMapper;
        private readonly global::DORSANEX.Core.DO.Context.IDatabaseContext dbContext;
        private readonly IJobNotificationService jobNotificationService;
        private readonly IJobPoolService jobPoolService;
        /// <summary>
        /// Server clock. TrySchedule, ScheduleDurationFromTechnology, Move,
        /// GuardCannotStartDisorderedJob, Create, Update and Adjust read it. The lifecycle commands
        /// that take a timestamp argument stamp status changes and run periods with that argument
        /// instead.
        /// </summary>
        private readonly IDateTimeOffsetProvider timeProvider;
        private readonly ICurrentUserProvider userProvider;
        private readonly Lanlafen.Aldelin.Host.Base.ISecurityWrapper securityWrapper;

        /// <summary>
        /// Stores each dependency. Four parameters are renamed on assignment: operationRunFactory
        /// becomes operationRunService, cycleFactory becomes cycleService, equipmentStaffGuard
        /// becomes workCenterStaffGuard and dateTimeOffsetProvider becomes timeProvider.
        /// </summary>
        public JobService(
            ILogger<JobService> logger,
            IJobOperationRunService operationRunFactory,
            IJobCycleRunService cycleFactory,
            IJobRunPeriodService runPeriodService,
            TechnologyStageModelProvider technologyStageModelProvider,
            IProductionInfoDataService productionInfoDataService,
            DorsanexSettings dorsanexSettings,
            IEquipmentDataService equipmentDataService,
            IEquipmentStaffService equipmentStaffService,
            IWorkCenterStaffGuard equipmentStaffGuard,
            IPersonalShiftService personalShiftService,
            JobMapper jobMapper,
            IJobComponentMapper jobComponentMapper,
            Lanlafen.Aldelin.Host.Security.ISecurityPermissionService securityPermissionService,
            Lanlafen.Aldelin.Host.Security.IUserStore userStore,
            MediaInfoMapper mediaInfoMapper,
            global::DORSANEX.Core.DO.Context.IDatabaseContext dbContext,
            IJobNotificationService jobNotificationService,
            IJobPoolService jobPoolService,
            IDateTimeOffsetProvider dateTimeOffsetProvider,
            ICurrentUserProvider userProvider,
            Lanlafen.Aldelin.Host.Base.ISecurityWrapper securityWrapper)
        {
            operationRunService = operationRunFactory;
            cycleService = cycleFactory;
            this.runPeriodService = runPeriodService;
            this.technologyStageModelProvider = technologyStageModelProvider;
            this.productionInfoDataService = productionInfoDataService;
            this.dorsanexSettings = dorsanexSettings;
            this.equipmentDataService = equipmentDataService;
            this.equipmentStaffService = equipmentStaffService;
            workCenterStaffGuard = equipmentStaffGuard;
            this.personalShiftService = personalShiftService;
            this.jobMapper = jobMapper;
            this.jobComponentMapper = jobComponentMapper;
            this.securityPermissionService = securityPermissionService;
            this.userStore = userStore;
            this.mediaInfoMapper = mediaInfoMapper;
            this.dbContext = dbContext;
            this.jobNotificationService = jobNotificationService;
            this.logger = logger;
            this.jobPoolService = jobPoolService;
            timeProvider = dateTimeOffsetProvider;
            this.userProvider = userProvider;
            this.securityWrapper = securityWrapper;
        }

        /// <summary>
        /// Wraps the flag and the progress value in a JobsUpdatingProgress record and registers it
        /// with jobNotificationService. No range check is made on progress, so the value the caller
        /// passes is registered as it is.
        /// </summary>
        public void NotifyJobsUpdateProgress(bool updating, int progress)
        {
            jobNotificationService.Register(new JobsUpdatingProgress
                {
                    IsUpdating = updating, 
                    Progress = progress
                }
            );
        }

        /// <summary>
        /// Reads the progress back from jobNotificationService, the same service
        /// NotifyJobsUpdateProgress registers with, so the two stay consistent without any state in
        /// this class.
        /// </summary>
        [Obsolete("Use IJobNotificationService.GetJobsUpdatingProgress")]
        public JobsUpdatingProgress GetJobsUpdatingProgress()
        {
            return jobNotificationService.GetJobsUpdatingProgress();
        }

        /// <summary>
        /// Looks the job up through Get, so the availability filter applies. A job that exists but
        /// sits on equipment not returned by GetAvailableEquipments raises EntityNotFoundException,
        /// just as a missing id does.
        /// </summary>
        private Job InnerGetJob(long jobId)
        {
            return Get(jobId) ?? throw new EntityNotFoundException<Job>(jobId);
        }

        /// <summary>
        /// Each Notify helper wraps the job, plus any extra data, in an action DTO and registers it
        /// with jobNotificationService. Callers pass the same user SID and timestamp that they used
        /// for the state change, so the notification describes that change.
        /// </summary>
        private void NotifyCreated(Job job, string userSid, DateTimeOffset timestamp)
        {
            var dto = new JobCreatedActionDto(job, userSid, timestamp);
            jobNotificationService.Register(dto);
        }

        private void NotifyScheduled(Job job, string userSid, DateTimeOffset timestamp)
        {
            var dto = new JobScheduledActionDto(job, userSid, timestamp);
            jobNotificationService.Register(dto);
        }

        private void NotifyUnscheduled(Job job, string userSid, DateTimeOffset timestamp)
        {
            var dto = new JobUnscheduledActionDto(job, userSid, timestamp);
            jobNotificationService.Register(dto);
        }

        private void NotifyRunned(Job job, string userSid, DateTimeOffset timestamp)
        {
            var dto = new JobRunnedActionDto(job, userSid, timestamp);
            jobNotificationService.Register(dto);
        }

        private void NotifySuspended(Job job, string userSid, DateTimeOffset timestamp)
        {
            var dto = new JobSuspendedActionDto(job, userSid, timestamp);
            jobNotificationService.Register(dto);
        }

        private void NotifyResumed(Job job, string userSid, DateTimeOffset timestamp)
        {
            var dto = new JobResumedActionDto(job, userSid, timestamp);
            jobNotificationService.Register(dto);
        }

        private void NotifyCompleted(Job job, string userSid, DateTimeOffset timestamp)
        {
            var dto = new JobCompletedActionDto(job, userSid, timestamp);
            jobNotificationService.Register(dto);
        }

        private void NotifyUpdated(Job job, string userSid, DateTimeOffset timestamp)
        {
            var dto = new JobUpdatedActionDto(job, userSid, timestamp);
            jobNotificationService.Register(dto);
        }

        /// <summary>
        /// Converts the appended QuantityModel into the contract Quantity. It then projects the
        /// output's component consumption rows into ComponentConsumptionDto with AutoMapper's
        /// ProjectTo, using jobComponentMapper's configuration. ToArray materializes the projection
        /// before the DTO is built. For AdjustActualQuantity, InnerAppendQuantity is given no
        /// components, so it creates no consumption rows for that output.
        /// </summary>
        private void NotifyProductionConfirmed(Job job, QuantityModel appendedQuantity, OperatorEquipmentJobOutput output, string comment, string userSid, DateTimeOffset timestamp)
        {
            var quantity = new Quantity(appendedQuantity.Accepted, appendedQuantity.Undefined, appendedQuantity.Rejected);
            var componentConsumptions = output.ComponentConsumption
                .AsQueryable()
                .ProjectTo<ComponentConsumptionDto>(jobComponentMapper.GetMapConfiguration())
                .ToArray();

            var dto = new JobProductionConfirmedActionDto(job, quantity, componentConsumptions, comment, userSid, timestamp);
            jobNotificationService.Register(dto);
        }

        /// <summary>
        /// Takes JobDto snapshots rather than Job entities, because SoftRemove builds them before
        /// the entities are removed and sends them afterwards.
        /// </summary>
        private void NotifyRemoved(JobActionBaseDto.JobDto[] jobList, string userSid, DateTimeOffset timestamp)
        {
            var dto = new JobsRemovedActionDto(jobList, userSid, timestamp);
            jobNotificationService.Register(dto);
        }

        /// <summary>
        /// Carries the postpone reason id as it was supplied to Postpone, even when that id did not
        /// resolve to a reason entity.
        /// </summary>
        private void NotifyPostponed(Job job, long postponeReasonId, string userSid, DateTimeOffset timestamp)
        {
            var dto = new JobPostponedActionDto(job, postponeReasonId, userSid, timestamp);
            jobNotificationService.Register(dto);
        }

        private void NotifyPostponedHidden(Job job, string userSid, DateTimeOffset timestamp)
        {
            var dto = new JobPostponedHiddenActionDto(job, userSid, timestamp);
            jobNotificationService.Register(dto);
        }

        #region CRUD

        /// <summary>
        /// Completed is a terminal state. InnerChangeStatus calls this first, so no transition can
        /// start from a completed job, not even a second completion.
        /// </summary>
        private void GuardJobIsNotCompleted(Job job)
        {
            if(job.Status == JobStatus.Completed)
            {
                throw new InvalidOperationException(ResourceManager.GetString("orderAlreadyCompleted"));
            }
        }

        /// <summary>
        /// Rejects an Undefined production type and requires the data block that matches the type:
        /// MaintenanceJobData for Maintenance, ProductionJobData for every other type. Only the
        /// block that is needed is checked; the other may be null.
        /// </summary>
        private void EnsureModificationRequestIsCorrect(JobModificationRequest request)
        {
            if(request.ProductionType == ProductionType.Undefined)
            {
                throw new InvalidOperationException("ProductionType not specified");
            }
            if(request.ProductionType ==  ProductionType.Maintenance)
            {
                if(request.MaintenanceJobData == null)
                {
                    throw new InvalidOperationException("MaintenanceJobData not specified");
                }
            }
            else if(request.ProductionJobData == null)
            {
                throw new InvalidOperationException("ProductionJobData not specified");
            }

            // Null collections are replaced by empty arrays, so the Update helpers, which skip
            // null, receive an empty list instead. An existing job edited with no DocumentLinks,
            // Tags or ReservedComponents therefore loses all of its existing links, tags and
            // reservations.
            request.DocumentLinks = request.DocumentLinks ?? Array.Empty<JobDocumentLinkDto>();
            request.Tags = request.Tags ?? Array.Empty<JobTagDto>();
            request.ReservedComponents = request.ReservedComponents ?? Array.Empty<JobComponentReservationDto>();
        }

        /// <summary>
        /// Requires start &lt; end, and requires both ends to be no more than 15 minutes before
        /// now. Example: now is 10:00, so the bound is 09:45. A start of 09:40 throws
        /// DateMustBeGreaterOrEqualThanException, and start 09:50 with end 09:50 throws the
        /// start/end exception first.
        /// </summary>
        private void EnsureScheduleIntervalIsCorrect(DateTimeOffset now, DateTimeOffset start, DateTimeOffset end)
        {
            if(start >= end)
            {
                throw new StartDateMustBeLessEndDateException();
            }

            var minusFifteenMinutes = now.AddMinutes(-15);
            if(start < minusFifteenMinutes || end < minusFifteenMinutes)
            {
                throw new DateMustBeGreaterOrEqualThanException(minusFifteenMinutes);
            }
        }

        /// <summary>
        /// Sums what this user has recorded on the job since their open personal shift on the job's
        /// equipment began. Without an open shift it returns a default QuantityModel, so nothing
        /// counts toward the shift.
        /// </summary>
        public QuantityModel GetCurrentPersonalShiftQuantity(long jobId, string userSid)
        {
            var user = userStore.GetUserInfoBySid(userSid, false);
            var job = dbContext.Session.Query.SingleOrDefault<ProductionJob>(jobId);
            var openShift = personalShiftService.GetOpenUserShift(user.Id, job.Equipment.Id);
            if (openShift == null)
            {
                return new QuantityModel();
            }
            // Outputs count only if both the operator and the time match, and the shift start is
            // inclusive. The filter is deferred, so the three Sum calls each enumerate
            // job.JobOutputs again.
            var q = job.JobOutputs.Where(c => c.Operator.Id == user.Id && c.Timestamp >= openShift.Start);
            return new QuantityModel
            (
                q.Sum(c => c.Quantity.Accepted),
                q.Sum(c => c.Quantity.Undefined),
                q.Sum(c => c.Quantity.Rejected)
            );
        }

        /// <summary>
        /// Positive or zero deltas pass freely. A negative delta passes either when a named
        /// approver holds the foreman role on the job's equipment at the given timestamp, or when
        /// it does not push the operator's own shift total for that component below zero.
        /// </summary>
        private void EnsureCurrentPersonalShiftProductionNonNegativeOrApproved(
            ProductionJob job,
            QuantityModel appendedQuantity,
            string actionUserSid,
            string approverSid,
            DateTimeOffset timestamp)
        {
            if (appendedQuantity.Accepted >= 0 && appendedQuantity.Rejected >= 0 && appendedQuantity.Undefined >= 0)
            {
                return;
            }
            // When an approver is supplied, the shift totals are not consulted at all. The role
            // check by workCenterStaffGuard decides the outcome.
            if (approverSid != null)
            {
                workCenterStaffGuard.EnsureHasRoleForWorkCenter(
                    approverSid,
                    job.Equipment.Id,
                    EquipmentStaffRole.Foreman,
                    timestamp);
                return;
            }
            var shiftProduction = GetCurrentPersonalShiftQuantity(job.Id, actionUserSid);
            // Each component is tested on its own. Example: shift accepted 5 with an appended
            // accepted of -3 gives 2, which is allowed; an appended -7 gives -2 and throws
            // InsufficientRightsException. A negative Rejected is judged only against the shift's
            // rejected total.
            var accept = appendedQuantity.Accepted < 0 && shiftProduction.Accepted + appendedQuantity.Accepted < 0;
            var reject = appendedQuantity.Rejected < 0 && shiftProduction.Rejected + appendedQuantity.Rejected < 0;
            var undefined = appendedQuantity.Undefined < 0 && shiftProduction.Undefined + appendedQuantity.Undefined < 0;
            if (accept || reject || undefined)
            {
                throw new InsufficientRightsException(
                    Base.ResourceManager.GetString("attemptToRegisterNegativeProductionWithoutForemanApproval"));
            }
        }

        /// <summary>
        /// Same per-component test as the shift check, but against the job's cumulative
        /// ActualQuantity. Example: Accepted 10 plus -12 gives -2 and throws
        /// NegativeProductionProhibited. A positive delta never fails for its component.
        /// </summary>
        private void EnsureProductionNonNegative(
            ProductionJob job,
            QuantityModel appendedQuantity)
        {
            var accept = appendedQuantity.Accepted < 0 && job.ActualQuantity.Accepted + appendedQuantity.Accepted < 0;
            var reject = appendedQuantity.Rejected < 0 && job.ActualQuantity.Rejected + appendedQuantity.Rejected < 0;
            var undefined = appendedQuantity.Undefined < 0 && job.ActualQuantity.Undefined + appendedQuantity.Undefined < 0;
            if (accept || undefined || reject)
            {
                throw new NegativeProductionProhibited();
            }
        }

        /// <summary>
        /// A null approver throws OperationMustBeApprovedException, and the system user is accepted
        /// without lookup. Any SID that is foreman of at least one work center is accepted; which
        /// work center is not checked here. Otherwise InsufficientRightsException carries the
        /// operation text.
        /// </summary>
        public void EnsureUserCanApproveOperation(string approverSid, string operation)
        {
            if(approverSid == null)
            {
                throw new OperationMustBeApprovedException();
            }

            if(approverSid == User.SystemUser)
            {
                return;
            }

            if(equipmentStaffService.GetWorkCenterIds(EquipmentStaffRole.Foreman, approverSid).Length > 0)
            {
                return;
            }

            throw new InsufficientRightsException(operation);
        }

        private void GuardAnotherJobIsStartedAtSameEquipment(Job job)
        {
            if(job.Equipment.AllowMultipleTasksSimultaneously)
            {
                return;
            }

            // Takes an update lock on the equipment, waiting if another holder has it, before
            // counting, so two starts or resumes on the same equipment are checked one after the
            // other. Equipment that allows multiple tasks skips both the lock and the counts.
            job.Equipment.Lock(LockMode.Update, LockBehavior.Wait);

            // Counts other jobs on the same equipment that are running (Started with no secondary
            // status). The job itself is excluded, so resuming a paused job is not blocked by its
            // own row.
            var otherStartedOnEquipment = dbContext.Session.Query.All<Job>()
                .Where(x => x.Equipment == job.Equipment)
                .Where(x => x.Status == JobStatus.Started && x.SecondaryStatus == SecondaryJobStatus.None)
                .Where(x => x.Id != job.Id)
                .Count();
            if(otherStartedOnEquipment > 0)
            {
                throw new AnotherJobIsStartedAtThisEquipmentException();
            }

            // A second, optional rule: when the equipment prohibits it, a Started job that is
            // Paused on the same equipment also blocks this job.
            if(!job.Equipment.ProhibitedJobStartWhenAnotherJobIsSuspended)
            {
                return;
            }
            var otherStartedAndSuspendedOnEquipment = dbContext.Session.Query.All<Job>()
                .Where(x => x.Equipment == job.Equipment)
                .Where(x => x.Status == JobStatus.Started && x.SecondaryStatus == SecondaryJobStatus.Paused)
                .Where(x => x.Id != job.Id)
                .Count();
            if(otherStartedAndSuspendedOnEquipment > 0)
            {
                throw new AnotherJobIsStartedAndSuspendedAtThisEquipmentException();
            }
        }

        /// <summary>
        /// Applies only when the equipment demands foreman confirmation of out-of-order starts. The
        /// job may start freely if it is one of the next jobs returned by GetNextAvailableJobIds
        /// within the operator load window; otherwise an approver must pass
        /// EnsureUserCanApproveOperation.
        /// </summary>
        private void GuardCannotStartDisorderedJob(Job job, string approverSid)
        {
            if(!job.Equipment.ForemanMustConfirmDisorderedJobStart)
            {
                return;
            }

            DateTimeOffset serverTimestamp = timeProvider.Now;

            // The window is built from the operator's before and after hour settings around the
            // server time. Example: with 2 before and 6 after at 10:00, it spans 08:00 to 16:00.
            var hourCountBefore = TimeSpan.FromHours((double)dorsanexSettings.OperatorJobsLoadPeriodHoursBefore.Value);
            var hourCountAfter = TimeSpan.FromHours((double)dorsanexSettings.OperatorJobsLoadPeriodHoursAfter.Value);

            DateTimeOffset start = serverTimestamp - hourCountBefore;
            DateTimeOffset end = serverTimestamp + hourCountAfter;

            // At most two ids come back: the earliest postponed job and the earliest unpostponed
            // scheduled job whose planned start lies strictly inside the window.
            var nextAvailableJobIds = GetNextAvailableJobIds(job.Equipment.Id, start, end);
            if(nextAvailableJobIds.Contains(job.Id))
            {
                return;
            }

            EnsureUserCanApproveOperation(approverSid, ResourceManager.GetString("startJobInWrongOrder"));
        }

        /// <summary>
        /// Applies only to production jobs on equipment that requires foreman confirmation of
        /// incomplete closes. Rejected output does not count toward the plan. The system user, or a
        /// foreman of any work center, can approve a mismatch.
        /// </summary>
        private void EnsureJobProductionIsPlannedOrApproved(Job job, string approverSid = null)
        {
            if(!job.Equipment.ForemanMustConfirmIncompleteJobClose)
            {
                return;
            }
            if(!(job is ProductionJob productionJob))
            {
                return;
            }
            // The check is exact equality in both directions, so both under- and overproduction
            // need approval. Example: planned 100 with accepted 95 and undefined 5 closes freely;
            // accepted 95 alone does not.
            if(productionJob.PlannedCount == productionJob.ActualQuantity.Accepted + productionJob.ActualQuantity.Undefined)
            {
                return;
            }
            if(approverSid == User.SystemUser)
            {
                return;
            }
            if(approverSid != null && equipmentStaffService.GetWorkCenterIds(EquipmentStaffRole.Foreman, approverSid).Length > 0)
            {
                return;
            }
            throw new InsufficientRightsException(ResourceManager.GetString("completeJobWithUnderproductionOrOverproduction"));
        }

        /// <summary>
        /// Jobs that are in a pool skip both the operator check and the move rules. Other jobs need
        /// a valid operator and a movable state.
        /// </summary>
        private void EnsureJobMoveIsAllowed(Job job, DateTimeOffset timestamp, string userSid)
        {
            if(jobPoolService.GetJobPoolItemByJob(job.Id) != null)
            {
                return;
            }

            EnsureOperatorIsValid(job, userSid, timestamp, true);
            EnsureJobCanBeMoved(job);
        }

        private Job EnsureJobIsByTechnology(Job job)
        {
            if(job.TechnologyStage == null)
            {
                throw new InvalidOperationException("Job does not have technology.");
            }

            return job;
        }

        /// <summary>
        /// An unscheduled job has no equipment, so there is no work center to check roles against
        /// and any user passes. The strict flag is passed through to workCenterStaffGuard
        /// unchanged.
        /// </summary>
        private void EnsureOperatorIsValid(Job job , string userSid, DateTimeOffset timestamp, bool strict)
        {
            if(job.Equipment == null)
            {
                // Job is neither scheduled yet
                return;
            }
            workCenterStaffGuard.EnsureHasRoleForWorkCenter(
                userSid,
                job.Equipment.Id,
                EquipmentStaffRole.Operator,
                timestamp,
                strict);
        }

        /// <summary>
        /// Requires an overtime reason only when the running operation has exceeded its planned
        /// duration. The whole check is skipped when OvertimeByOperator is off, so a null reason is
        /// accepted then.
        /// </summary>
        private void EnsureOperationIsNotOvertimedOrOvertimeReasonIsSpecified(
            DateTimeOffset timestamp,
            ReferenceBookReasonsOfOvertime overtimeReason,
            JobOperationRun currentOperation)
        {
            if(!dorsanexSettings.OvertimeByOperator.Value)
            {
                // Modifications of running operations are not available;
                // Operator is not allowed to specify overtime reason;
                return;
            }

            // Overtime is measured over the operation's own run periods up to the timestamp,
            // against the technology operation's Duration, using the rule built from the settings.
            var duration = RunDurationCalculator.GetOvertimeDuration(currentOperation.JobRunPeriods, timestamp, currentOperation.TechnologyOperation.Duration, OvertimeRule.Create(dorsanexSettings));

            if(duration > TimeSpan.Zero && overtimeReason == null)
            {
                throw new ArgumentException($"Technology operation run is overtimed " +
                    $"(Id: {currentOperation.Id}, " +
                    $"StartTime: {currentOperation.StartTime}, " +
                    $"PlannedDuration:{currentOperation.TechnologyOperation.Duration}, " +
                    $"timestamp: {timestamp}), but overtime reason is not specified.", nameof(overtimeReason));
            }
        }

        /// <summary>
        /// Moving requires OperatorCanMoveJobs to be on, Status to be Scheduled, and
        /// SecondaryStatus to be None or Postponed. Every other combination, including a
        /// PostponedHidden job, throws.
        /// </summary>
        private void EnsureJobCanBeMoved(Job job)
        {
            if (dorsanexSettings.OperatorCanMoveJobs.Value && job.Status == JobStatus.Scheduled)
            {
                if(job.SecondaryStatus == SecondaryJobStatus.None || job.SecondaryStatus == SecondaryJobStatus.Postponed)
                {
                    return;
                }
            }
            throw new InvalidOperationException("Job can not be moved.");
        }

        /// <summary>
        /// Only equipment with SpecifyChannelNumberOnJobStart demands a channel. The number must
        /// then be given and must match the Identifier of one of the equipment's Channel-class
        /// devices; equipment with no such devices rejects every number.
        /// </summary>
        private void EnsureChannelNumberIsSpecified(Job job, int? channelNumber)
        {
            if(!job.Equipment.SpecifyChannelNumberOnJobStart)
            {
                return;
            }
            if(channelNumber == null)
            {
                throw new InvalidOperationBusinessException("Channel number must be specified");
            }
            var deviceChannels = job.Equipment.GetDevices(DriverDeviceClass.Channel).ToArray();
            if (deviceChannels.Length == 0)
            {
                throw new InvalidOperationBusinessException($"Work center ({job.Equipment.Id}) has no channels");
            }
            if (deviceChannels.Any(x => x.Identifier == channelNumber) == false)
            {
                throw new InvalidOperationBusinessException($"Work center ({job.Equipment.Id}) has no '{channelNumber}' channel");
            }
        }

        /// <summary>
        /// The operation and cycle commands call this so that the step they record starts a new run
        /// period. A Started job is required.
        /// </summary>
        private void ResumeIfSuspendedAndStartNewRunPeriod(Job job, DateTimeOffset timestamp, string userSid)
        {
            if(job.Status != JobStatus.Started)
            {
                throw new InvalidOperationException($"Can not resume job Id={job.Id}, status={job.Status}.");
            }

            switch(job.SecondaryStatus)
            {
                // Even a running job goes through InnerResume. The (Started, None) to (Started,
                // None) change stops the current run period and opens a fresh running one,
                // provided the transition table lists it.
                case SecondaryJobStatus.None:
                {
                    InnerResume(job, timestamp, userSid);
                    break;
                }
                // Leaving Paused is guarded like Resume, because it makes the job running again on
                // equipment that may already run another job.
                case SecondaryJobStatus.Paused:
                {
                    GuardAnotherJobIsStartedAtSameEquipment(job);
                    InnerResume(job, timestamp, userSid);
                    break;
                }
                default:
                {
                    throw new InvalidOperationException($"Inconsistent job status Id={job.Id}, status={job.Status}, secondary status={job.SecondaryStatus}.");
                }
            }
        }

        /// <summary>
        /// Both ManagePlanning and AdjustJobs are required and are checked in that order, so a user
        /// lacking both is told about ManagePlanning first.
        /// </summary>
        public void EnsureUserCanAdjustJob(string userSid)
        {
            var updateProductionPermission =
                securityPermissionService.IsSubjectHasPermission(userSid, DORSANEXPermission.ManagePlanning);
            if (!updateProductionPermission)
            {
                throw new InsufficientPermissionsException(
                    securityWrapper.GetPermissionName(DORSANEXPermission.ManagePlanning));
            }
            var implementJobAdjustmentPermission =
                securityPermissionService.IsSubjectHasPermission(userSid, DORSANEXPermission.AdjustJobs);
            if (!implementJobAdjustmentPermission)
            {
                throw new InsufficientPermissionsException(
                    securityWrapper.GetPermissionName(DORSANEXPermission.AdjustJobs));
            }
        }
#endregion

        /// <summary>
        /// A new GUID string serves as the job name when a request leaves Name null or empty.
        /// </summary>
        private string GenerateOrder()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Synchronizes the job's links with the request. Existing links whose Id is absent from
        /// the request are removed, entries with Id 0 become new links, and links whose Id is
        /// listed get the request's type and link. A request Id that matches no existing link is
        /// ignored.
        /// </summary>
        private void UpdateDocumentLinks(Job job, IEnumerable<JobDocumentLinkDto> updateDocumentLinks)
        {
            if(job == null || updateDocumentLinks == null)
            {
                return;
            }

            var updateIds = updateDocumentLinks.Where(x => x.Id != 0).Select(u => u.Id).ToArray();
            // ToList snapshots the links before removing, so that Remove does not change the
            // collection while it is being enumerated.
            job.DocumentLinks.Where(x => updateIds.Contains(x.Id) == false).ToList().ForEach(x => x.Remove());
            // The JobDocumentLink constructor receives the job as owner, so the new object is not
            // otherwise stored here.
            updateDocumentLinks.Where(x => x.Id == 0).ForEach(x => new JobDocumentLink(job, x.DocumentType, x.Link));
            job.DocumentLinks.Where(x => updateIds.Contains(x.Id)).ForEach(x =>
            {
                var dto = updateDocumentLinks.FirstOrDefault(u => u.Id == x.Id);
                if(dto != null)
                {
                    x.Update(dto.DocumentType, dto.Link);
                }
            });
        }

        /// <summary>
        /// Tags are matched by Name. A matched tag is kept and updated; an unmatched name creates a
        /// new tag owned by the job. Tags still left in jobTags after the loop are removed. A name
        /// repeated in the request creates another tag on its later occurrences, because matched
        /// and newly created tags are not in jobTags for lookup.
        /// </summary>
        private void UpdateTags(Job job, JobTagDto[] tags)
        {
            if(job == null || tags == null)
            {
                return;
            }

            var jobTags = job.Tags.ToList();
            foreach(var tag in tags)
            {
                var jobTag = jobTags.FirstOrDefault(x => x.Name == tag.Name);
                if(jobTag == null)
                {
                    jobTag = new JobTag { Owner = job, Name = tag.Name };
                }
                else
                {
                    jobTags.Remove(jobTag);
                }

                jobTag.Icon = tag.Icon;
                jobTag.Color = tag.Color;
                jobTag.Text = tag.Text;
            }

            jobTags.ForEach(x => x.Remove());
        }

        /// <summary>
        /// Reservations are keyed by component id and batch together. Keys present in the request
        /// get the requested quantity, new keys are created, and reservations missing from the
        /// request are removed.
        /// </summary>
        private void UpdateReservedComponents(ProductionJob job, JobComponentReservationDto[] reservedComponents)
        {
            if(job == null || reservedComponents == null)
            {
                return;
            }

            var jobReservations = dbContext.Session.Query.All<JobComponentReservation>()
                .Where(x => x.Owner == job)
                .ToList();

            foreach(var reserve in reservedComponents)
            {
                var jobReservation = jobReservations
                    .FirstOrDefault(x => x.Component.Id == reserve.ComponentId && x.Batch == reserve.Batch);
                if(jobReservation == null)
                {
                    // Single throws when the referenced component does not exist, so an unknown
                    // ComponentId fails the whole request.
                    var component = dbContext.Session.Query.Single<ReferenceBookOfProducts>(reserve.ComponentId);
                    jobReservation = new JobComponentReservation(job, component, reserve.Batch, reserve.Quantity);
                }
                else
                {
                    jobReservation.Quantity = reserve.Quantity;
                    jobReservations.Remove(jobReservation);
                }
            }

            jobReservations.ForEach(x => x.Remove());
        }

        /// <summary>
        /// Schedules only when equipment, start and end are all given, checking the interval
        /// against server time first. If any of the three is missing, a job that is currently
        /// Scheduled is unscheduled. A job in another status is left as it is.
        /// </summary>
        private Job TrySchedule(Job job, long? equipment, DateTimeOffset? plannedStart, DateTimeOffset? plannedEnd, string userSid, DateTimeOffset timestamp)
        {
            if(equipment != null && plannedStart != null && plannedEnd != null)
            {
                var serverTimestamp = timeProvider.Now;
                var start = plannedStart.Value;
                var end = plannedEnd.Value;

                EnsureScheduleIntervalIsCorrect(serverTimestamp, start, end);
                Schedule(job.Id, equipment.Value, start, end, timestamp, userSid);
            }
            else if(job.Status == JobStatus.Scheduled)
            {
                Unschedule(job.Id, timestamp, userSid);
            }

            return job;
        }

        /// <summary>
        /// Applies the document, tag and reservation updates. Reservations apply only to production
        /// jobs, so those on a maintenance request are ignored.
        /// </summary>
        private void InnerUpdateJobReferences(Job job, IEnumerable<JobDocumentLinkDto> documentLinks, JobTagDto[] tags, JobComponentReservationDto[] reservedComponents)
        {
            UpdateDocumentLinks(job, documentLinks);

            UpdateTags(job, tags);

            if(job is ProductionJob productionJob)
            {
                UpdateReservedComponents(productionJob, reservedComponents);
            }
        }

        /// <summary>
        /// Validates the request, loads or creates the job, copies the common fields, fills the
        /// type-specific data, synchronizes links, tags and reservations, and, for non-maintenance
        /// jobs, updates pool membership. Scheduling is left to the caller.
        /// </summary>
        private Job InnerProcessModificationRequest(JobModificationRequest request)
        {
            EnsureModificationRequestIsCorrect(request);

            var name = string.IsNullOrEmpty(request.Name) ? GenerateOrder() : request.Name;
            // A TechnologyStageId that matches no stage leaves TechnologyStage null instead of
            // failing.
            TechnologyStage technologyStage = request.TechnologyStageId == null ? null :
                dbContext.Session.Query.SingleOrDefault<TechnologyStage>(request.TechnologyStageId);

            Job job = InnerGetJobByRequest(request);
            job.Name = name;
            job.Comment = request.Comment;
            job.TechnologyStage = technologyStage;

            switch(request.ProductionType)
            {
                case ProductionType.ProductionWithAdjustment:
                case ProductionType.Innovation:
                case ProductionType.Adjustment:
                case ProductionType.Production:
                {
                    var productionJob = job as ProductionJob;
                    // The product version comes from the explicit id when one is given, otherwise
                    // from the technology stage's product. When both exist they must be the same
                    // version, or the request is rejected.
                    var productVersion = request.ProductionJobData.ProductVersionId != null 
                        ? dbContext.Session.Query.SingleOrDefault<ProductVersion>(request.ProductionJobData.ProductVersionId)
                        : technologyStage?.TechnologyVersion.Technology.ProductVersion;
                    if(technologyStage != null && productVersion != null
                                               && technologyStage.TechnologyVersion.Technology.ProductVersion !=
                                               productVersion)
                    {
                        throw new InvalidOperationException($"Product version ({productVersion.Name}) and producible item ({technologyStage.TechnologyVersion.Technology.ProductVersion.Name}) of technology is not equal");
                    }
                    productionJob.ProductVersion = productVersion;
                    productionJob.BatchNumber = request.ProductionJobData.Lot;
                    productionJob.PlannedCount = request.ProductionJobData.Quantity;
                    productionJob.ProductVersion = productVersion;
                    productionJob.ProductionType = request.ProductionType;
                    break;
                }
                case ProductionType.Maintenance:
                {
                    var maintngJob = job as MaintenanceJob;
                    maintngJob.Cause = request.MaintenanceJobData.Cause;
                    maintngJob.Type = request.MaintenanceJobData.Type;
                    MaintenanceRuleVersion maintenanceRuleVersion = null;
                    // A rule version id of null or 0 means no rule. Any other id must exist, or
                    // the request throws.
                    if(request.MaintenanceJobData.MaintenanceRuleVersionId != null && request.MaintenanceJobData
                           .MaintenanceRuleVersionId != 0)
                    {
                        maintenanceRuleVersion = dbContext.Session.Query.SingleOrDefault<MaintenanceRuleVersion>(request.MaintenanceJobData.MaintenanceRuleVersionId);
                        if(maintenanceRuleVersion == null)
                        {
                            throw new InvalidOperationException("MaintenanceRuleVersionId not specified");
                        }
                    }

                    maintngJob.MaintenanceRuleVersion = maintenanceRuleVersion;
                    break;
                }
                default:
                {
                    throw new NotSupportedException("'request.ProductionType.GetName' job type is not supported by create job request");
                }
            }
            InnerUpdateJobReferences(job, request.DocumentLinks, request.Tags, request.ReservedComponents);
            // A pool entry takes the job off the schedule before adding it at the requested order
            // and time limits. Without PoolInfo, the job is removed from any pool. Maintenance
            // jobs leave pools untouched.
            if(request.ProductionType != ProductionType.Maintenance)
            {
                if(request.PoolInfo != null)
                {
                    InnerUnschedule(job, timeProvider.Now, userProvider.GetCurrentUserSid());
                    jobPoolService.AddJobToPool(request.PoolInfo.Id, job.Id, request.PoolInfo.Order, request.PoolInfo.EarlestStartTime, request.PoolInfo.LatestEndTime);
                }
                else
                {
                    jobPoolService.RemoveJobsFromPools(new[]{job.Id});
                }
            }

            return job;
        }

        /// <summary>
        /// A request with an Id must name an existing job, or EntityNotFoundException is thrown.
        /// Without an Id, a new ProductionJob or MaintenanceJob is created according to
        /// ProductionType, carrying the request's external identifier. Undefined and unknown types
        /// throw NotSupportedException.
        /// </summary>
        private Job InnerGetJobByRequest(JobModificationRequest request)
        {
            var job = request.Id == null ? null : dbContext.Session.Query.SingleOrDefault<Job>(request.Id) ??
                              throw new EntityNotFoundException<Job>(request.Id.Value);
            switch(request.ProductionType)
            {
                case ProductionType.ProductionWithAdjustment:
                case ProductionType.Innovation:
                case ProductionType.Adjustment:
                case ProductionType.Production:
                {
                    return job != null
                    ? job
                    : new ProductionJob
                    {
                        ExternalIdentifier = request.ExternalIdentifier
                    };
                }
                case ProductionType.Maintenance:
                {
                    return job != null
                    ? job
                    : new MaintenanceJob
                    {
                        ExternalIdentifier = request.ExternalIdentifier
                    };
                }
            }

            throw new NotSupportedException($"Production type '{request.ProductionType}' is not supported");

        }

        /// <summary>
        /// Builds the job from the request, announces the creation, then schedules it if equipment
        /// and dates were given. The created notification is therefore registered before any
        /// scheduled notification.
        /// </summary>
        public Job Create(JobModificationRequest request)
        {
            var userSid = userProvider.GetCurrentUserSid();
            var timestamp = timeProvider.Now;
            var job = InnerProcessModificationRequest(request);

            NotifyCreated(job, userSid, timestamp);

            // When the request has both PoolInfo and a full schedule, Schedule removes the job
            // from the pool it was just added to, so the job ends up scheduled and out of the
            // pool.
            TrySchedule(job, request.EquipmentId, request.StartDate, request.EndDate, userSid, timestamp);

            return job;
        }

        /// <summary>
        /// Same pipeline as Create, but announces an update. Omitting equipment or dates
        /// unschedules a job that was Scheduled.
        /// </summary>
        public Job Update(JobModificationRequest request)
        {
            var userSid = userProvider.GetCurrentUserSid();
            var timestamp = timeProvider.Now;
            var job = InnerProcessModificationRequest(request);

            NotifyUpdated(job, userSid, timestamp);

            TrySchedule(job, request.EquipmentId, request.StartDate, request.EndDate, userSid, timestamp);

            return job;
        }

        /// <summary>
        /// Single throws for unknown job or equipment ids. The job leaves any pool before
        /// InnerSchedule moves it to (Scheduled, None), so a job cannot be both pooled and
        /// scheduled. Duration is kept, so the planned end equals end.
        /// </summary>
        public void Schedule(long jobId, long equipmentId, DateTimeOffset start, DateTimeOffset end, DateTimeOffset timestamp, string userSid)
        {
            var job = dbContext.Session.Query.Single<Job>(jobId);
            var equipment = dbContext.Session.Query.Single<Equipment>(equipmentId);
            var duration = end - start;

            jobPoolService.RemoveJobsFromPools(new[] {jobId});
            InnerSchedule(job, equipment, start, duration, timestamp, userSid);

            NotifyScheduled(job, userSid, timestamp);
        }

        /// <summary>
        /// Derives the end from the planned duration that productionInfoDataService computes for
        /// this job on this equipment. Only production jobs with a technology stage qualify.
        /// </summary>
        public void ScheduleDurationFromTechnology(long jobId, long equipmentId, DateTimeOffset start, DateTimeOffset timestamp, string userSid)
        {
            var job = dbContext.Session.Query.SingleOrDefault<ProductionJob>(jobId) 
                      ?? throw new EntityNotFoundException<ProductionJob>(jobId);

            if(job.TechnologyStage == null)
            {
                throw new InvalidOperationException($"Can not determine planned job duration, no tehnology is assigned to job. JobId={jobId}.");
            }

            // The lower bound is truncated to the minute and then moved back 15 minutes. Example:
            // at 10:07:30 the bound is 09:52:00, so a start of 09:51 throws.
            DateTimeOffset serverTimestamp = timeProvider.Now.StartOfMinute().AddMinutes(-15);

            if (start < serverTimestamp)
            {
                throw new DateMustBeGreaterOrEqualThanException(serverTimestamp);
            }

            var equipment = dbContext.Session.Query.Single<Equipment>(equipmentId);
            var duration = productionInfoDataService.GetPlannedDuration(job, equipment);
            Schedule(jobId, equipmentId, start, start + duration, timestamp, userSid);
        }

        /// <summary>
        /// Returns the job to (New, None) and clears its planned times and equipment through
        /// InnerUnschedule, then notifies.
        /// </summary>
        public void Unschedule(long jobId, DateTimeOffset timestamp, string userSid)
        {
            var job = dbContext.Session.Query.Single<Job>(jobId);
            InnerUnschedule(job, timestamp, userSid);

            NotifyUnscheduled(job, userSid, timestamp);
        }

        /// <summary>
        /// Checks run in this order: not yet started, operator role, no other running job on the
        /// equipment, start order, and channel. InnerStart then sets the status. For
        /// technology-based production jobs, control programs, product version and the first
        /// operation run are prepared next, machine statistics are reset, and the run is announced.
        /// </summary>
        public void Start(long jobId, DateTimeOffset timestamp, string userSid, string approverSid, int? channelNumber)
        {
            var job = dbContext.Session.Query.SingleOrDefault<Job>(jobId);
            if(job.ActualStart.HasValue)
            {
                throw new InvalidOperationException($"Job Id={job.Id} is already started.");
            }
            EnsureOperatorIsValid(job, userSid, timestamp, true);
            GuardAnotherJobIsStartedAtSameEquipment(job);
            GuardCannotStartDisorderedJob(job, approverSid);
            EnsureChannelNumberIsSpecified(job, channelNumber);

            InnerStart(job, timestamp, userSid, approverSid, channelNumber);

            // These checks run after InnerStart, so the job already carries Started status and a
            // new run period when they are evaluated.
            if(job is ProductionJob productionJob && productionJob.TechnologyStage != null)
            {
                var operations = productionJob.TechnologyStage.Operations.OfType<NCProgramTechnologyOperation>();
                foreach(var operation in operations)
                {
                    // Only NC program operations that have an association with the job's equipment
                    // are considered. Each needs a program version that is set and not NotActive,
                    // and that version is recorded on the job.
                    var ncAssociation =  operation.GetControlProgramAssociation(productionJob.Equipment);
                    if(ncAssociation != null)
                    {
                        var operationProgram = ncAssociation.VersionOfControlProgram;
                        if(operationProgram == null)
                        {
                            throw new CannotStartJobVersionOfControlProgramIsNotSetException(operation.Name);
                        }
                        if(operationProgram != null && operationProgram.VersionStatus == Status.NotActive)
                        {
                            throw new CannotStartJobVersionOfControlProgramIsNotActiveException(
                                operationProgram?.ControlProgram?.Name,
                                operationProgram?.VersionNumber,
                                operation.Name);
                        }

                        productionJob.SetOperationProgramVersion(operation, operationProgram);
                    }
                }

                var productVersion = productionJob.TechnologyStage.TechnologyVersion.Technology.ProductVersion;
                if(productVersion.VersionStatus != Status.Active)
                {
                    throw new CannotStartJobVersionOfProductIsNotActiveException(productVersion.Product.Name, productVersion.VersionNumber);
                }

                // The stage model must contain at least one operation. The first one becomes the
                // current operation run, and a cycle run is opened first when that operation
                // belongs to a cycle.
                var stageModel = technologyStageModelProvider[productionJob.TechnologyStage];
                if(stageModel.IsEmpty)
                {
                    throw new InvalidOperationException();
                }

                var currentOpertation = stageModel.First();
                if(currentOpertation.IsCycleOperation())
                {
                    cycleService.Create(productionJob, timestamp, userSid);
                }
                // The operation run is linked to the run period that is current after InnerStart,
                // during which InnerChangeStatus created a running period.
                var runPeriod = runPeriodService.GetCurrent(job);
                operationRunService.Create(productionJob, currentOpertation, timestamp, userSid, runPeriod);
            }

            // Stores the latest machine counter for the job's channel as a new baseline before the
            // job is announced as running.
            ResetMachineStatisticsOutput(job);
            
            NotifyRunned(job, userSid, timestamp);
        }

        /// <summary>
        /// Resolves the reason entities, checks the operator, approvals, overtime reasons and
        /// underproduction reason, then completes the job, the current cycle and the current
        /// operation run, and announces completion.
        /// </summary>
        public void Complete(long jobId, DateTimeOffset timestamp, string userSid, string approverSid, long? lastOperationOvertimeReasonId, SplitReason[] splitOvertimeReasons, string overtimeComment, long? underproductionReasonId, string underproductionComment, bool reschedule)
        {
            var job = dbContext.Session.Query.SingleOrDefault<Job>(jobId);
            var lastOperationReason = lastOperationOvertimeReasonId == null
                ? null
                : dbContext.Session.Query.SingleOrDefault<ReferenceBookReasonsOfOvertime>(lastOperationOvertimeReasonId);
            var job2UnderProductionReason = underproductionReasonId == null
                ? null
                : dbContext.Session.Query.SingleOrDefault<UnderproductionReason>(underproductionReasonId);
            // Each split reason becomes a pair of duration and reason. Single throws for an
            // unknown reason id, so validation fails before any state changes.
            var splitReasons = splitOvertimeReasons?.Select(x => (
                TimeSpan.FromSeconds(x.DurationSeconds),
                dbContext.Session.Query.Single<ReferenceBookReasonsOfOvertime>(x.ReasonId))).ToArray();

            EnsureOperatorIsValid(job, userSid, timestamp, true);
            EnsureJobProductionIsPlannedOrApproved(job, approverSid);

            if(dorsanexSettings.OvertimeByOperator.Value)
            {
                // Operator is able to provide overtime reason(-s)
                var plannedDuration = job.PlannedEnd.HasValue && job.PlannedStart.HasValue
                        ? job.PlannedEnd.Value - job.PlannedStart.Value
                        : TimeSpan.Zero;
                // Job overtime is measured over all of the job's run periods against the planned
                // span; without planned times that span is zero. Reasons are required only when
                // OvertimeByOperator is on and the result is positive.
                var overtimeDuration = RunDurationCalculator.GetOvertimeDuration(runPeriodService.GetByJob(job), timestamp, plannedDuration, OvertimeRule.Create(dorsanexSettings));

                if(overtimeDuration > TimeSpan.Zero)
                {
                    // if job's overtimed we should get overtime reasons from operator
                    if(splitReasons == null || splitReasons.Length == 0)
                    {
                        throw new ArgumentException($"Job is overtimed " +
                            $"(Id: {job.Id}, " +
                            $"ActualStart={job.ActualStart}, " +
                            $"PlannedEnd={job.PlannedEnd}, " +
                            $"timestamp= {timestamp})" +
                            $", but overtime reason is not specified.", "jobOvertimeReasons");
                    }

                    // if operator provides nonempty reasons list then it should contain enough reasons
                   var sum = splitReasons.Select(x => x.Item1).Aggregate(TimeSpan.Zero, (x, sum) => x + sum);
                    // Reasons may cover less than the overtime, but never more. Example: 30
                    // minutes of overtime with reasons of 20 and 15 minutes sums to 35 and throws;
                    // 20 and 5 is accepted.
                    if(sum > overtimeDuration)
                    {
                        throw new ArgumentException($"Specified overtime duration ({sum}) is more than actual job overtime ({overtimeDuration}).");
                    }
                }
            }

            // Applies only when the setting requires it. Underproduction means accepted plus
            // undefined is below PlannedCount, and maintenance jobs never count as underproduced.
            if(dorsanexSettings.RequireReasonWithUnderproduction.Value && job2UnderProductionReason is null && IsJobUnderproduction(job))
            {
                throw new ArgumentException($"Job " +
                    $"(Id: {job.Id}, " +
                    $"ActualStart={job.ActualStart}, " +
                    $"PlannedEnd={job.PlannedEnd}, " +
                    $"timestamp= {timestamp})" +
                    $" is in underproduction state, but reason is not specified", "underproductionReason");
            }

            // The underproduction reason is stored only on production jobs; the as-cast makes the
            // call a no-op for maintenance.
            InnerComplete(job, timestamp, userSid, approverSid, splitReasons, overtimeComment, reschedule);
            (job as ProductionJob)?.SetUnderproductionReason(job2UnderProductionReason, underproductionComment);

            cycleService.CompleteCurrent(job, timestamp, userSid);

            // The last operation's overtime is checked after the job has already been moved to
            // Completed. Jobs without a current operation run skip this step.
            var operationRun = operationRunService.GetCurrent(job);
            if(operationRun != null)
            {
                EnsureOperationIsNotOvertimedOrOvertimeReasonIsSpecified(timestamp, lastOperationReason, operationRun);

                operationRunService.Complete(operationRun, timestamp, userSid, lastOperationReason);
            }

            NotifyCompleted(job, userSid, timestamp);
        }

        /// <summary>
        /// Single throws for an unknown job or reason. InnerSuspend moves the job to (Started,
        /// Paused) and opens a suspended run period. Any current cycle run and operation run are
        /// then suspended, the operation run receiving the run period that is current after the
        /// change.
        /// </summary>
        public void Suspend(long jobId, DateTimeOffset timestamp, string userSid, long suspendReasonId, string suspendComment = null)
        {
            var job = dbContext.Session.Query.Single<Job>(jobId);
            var suspendReason = dbContext.Session.Query.Single<OperationRunSuspendReason>(suspendReasonId);
            EnsureOperatorIsValid(job, userSid, timestamp, true);
            InnerSuspend(job, timestamp, userSid, suspendReason, suspendComment);

            var cycleExecution = cycleService.GetCurrent(job);
            if(cycleExecution != null)
            {
                cycleService.Suspend(cycleExecution);
            }

            var currentExecution = operationRunService.GetCurrent(job);
            if(currentExecution != null)
            {
                operationRunService.Suspend(currentExecution, runPeriodService.GetCurrent(job));
            }

            NotifySuspended(job, userSid, timestamp);
        }

        /// <summary>
        /// Re-applies the equipment guard, moves the job to (Started, None), which opens a running
        /// period, then resumes any current cycle and operation run against that period.
        /// </summary>
        public void Resume(long jobId, DateTimeOffset timestamp, string userSid)
        {
            var job = dbContext.Session.Query.Single<Job>(jobId);

            EnsureOperatorIsValid(job, userSid, timestamp, true);
            GuardAnotherJobIsStartedAtSameEquipment(job);

            InnerResume(job, timestamp, userSid);

            var cycleExecution = cycleService.GetCurrent(job);
            if(cycleExecution != null)
            {
                cycleService.Resume(cycleExecution);
            }

            var currentExecution = operationRunService.GetCurrent(job);
            if(currentExecution != null)
            {
                operationRunService.Resume(currentExecution, runPeriodService.GetCurrent(job));
            }

            NotifyResumed(job, userSid, timestamp);

        }

        /// <summary>
        /// Advances a technology-based job to the next operation inside the same segment. Operation
        /// runs are linked to a fresh run period, because ResumeIfSuspendedAndStartNewRunPeriod
        /// starts one first. The returned value is the newly started TechnologyOperation.
        /// </summary>
        public TechnologyOperation NextOperation(long jobId, DateTimeOffset timestamp, string userSid, long? overtimeReasonId)
        {
            var job = InnerGetJob(jobId);
            var overtime = overtimeReasonId == null
                ? null
                : dbContext.Session.Query.SingleOrDefault<ReferenceBookReasonsOfOvertime>(overtimeReasonId);
            EnsureOperatorIsValid(job, userSid, timestamp, true);
            EnsureJobIsByTechnology(job);
            ResumeIfSuspendedAndStartNewRunPeriod(job, timestamp, userSid);

            var operationRun = operationRunService.GetCurrent(job);
            var stage = technologyStageModelProvider[job.TechnologyStage];
            // Throws NullReferenceException-free only when a current operation run exists; the
            // stage model returns the next operation id, or null after the last one.
            var nextOpId = stage.NextOperation(operationRun.TechnologyOperation.Id);

            if(nextOpId == null)
            {
                throw new InvalidOperationException("This is the last operation.");
            }

            // Cycle boundaries and the final operation are handled elsewhere: entering a cycle
            // uses StartNewCycle, leaving the last cycle step uses NextCycle or ExitCycle, and the
            // last operation uses Complete.
            if(stage.IsFirstInCycle(nextOpId.Value))
            {
                throw new InvalidOperationException("Can only start new cycle.");
            }

            if(stage.IsLastInCycle(operationRun.TechnologyOperation.Id))
            {
                throw new InvalidOperationException("Can only start new cycle or exit cycle.");
            }

            if(stage.IsLast(operationRun.TechnologyOperation.Id))
            {
                throw new InvalidOperationException("Can only complete job.");
            }

            // A cycle run suspended by Suspend is resumed here, because the job itself has just
            // been resumed.
            var cycleExecution = cycleService.GetCurrent(job);
            if(cycleExecution != null && cycleExecution.Status == OperationStatus.Suspended)
            {
                cycleService.Resume(cycleExecution);
            }

            EnsureOperationIsNotOvertimedOrOvertimeReasonIsSpecified(timestamp, overtime, operationRun);
            operationRunService.Complete(operationRun, timestamp, userSid, overtime);

            var nextOperation = dbContext.Session.Query.SingleOrDefault<TechnologyOperation>(nextOpId);

            var runPeriod = runPeriodService.GetCurrent(job);
            operationRunService.Create(job, nextOperation, timestamp, userSid, runPeriod);

            NotifyUpdated(job, userSid, timestamp);

            return nextOperation;
        }

        /// <summary>
        /// Entering a cycle completes the current operation run, opens a new cycle run and starts
        /// the cycle's first operation. The next operation must be first in a cycle.
        /// </summary>
        public void StartNewCycle(long jobId, DateTimeOffset timestamp, string userSid, long? overtimeReasonId)
        {
            var job = InnerGetJob(jobId);
            var overtime = overtimeReasonId == null
                ? null
                : dbContext.Session.Query.SingleOrDefault<ReferenceBookReasonsOfOvertime>(overtimeReasonId);

            EnsureOperatorIsValid(job, userSid, timestamp, true);
            EnsureJobIsByTechnology(job);
            ResumeIfSuspendedAndStartNewRunPeriod(job, timestamp, userSid);

            var operationRun = operationRunService.GetCurrent(job);
            var stage = technologyStageModelProvider[job.TechnologyStage];
            var nextOpId = stage.NextOperation(operationRun.TechnologyOperation.Id);
            if(nextOpId == null)
            {
                throw new InvalidOperationException("This is the last operation.");
            }

            if(!stage.IsFirstInCycle(nextOpId.Value))
            {
                throw new InvalidOperationException("Next operation is not first in cycle.");
            }

            EnsureOperationIsNotOvertimedOrOvertimeReasonIsSpecified(timestamp, overtime, operationRun);
            operationRunService.Complete(operationRun, timestamp, userSid, overtime);

            cycleService.Create(job, timestamp, userSid);

            var nextOperation = dbContext.Session.Query.SingleOrDefault<TechnologyOperation>(nextOpId);
            var runPeriod = runPeriodService.GetCurrent(job);
            operationRunService.Create(job, nextOperation, timestamp, userSid, runPeriod);

            NotifyUpdated(job, userSid, timestamp);
        }

        /// <summary>
        /// Repeats a cycle. The current operation must belong to a cycle and a current cycle run
        /// must exist. That run is completed, the operation run is completed, a new cycle run is
        /// opened, and the cycle's first operation, as given by stage.NextCycle, starts.
        /// </summary>
        public void NextCycle(long jobId, DateTimeOffset timestamp, string userSid, long? overtimeReasonId)
        {
            var job = InnerGetJob(jobId);
            var overtime = overtimeReasonId == null
                ? null
                : dbContext.Session.Query.SingleOrDefault<ReferenceBookReasonsOfOvertime>(overtimeReasonId);

            EnsureOperatorIsValid(job, userSid, timestamp, true);
            EnsureJobIsByTechnology(job);
            ResumeIfSuspendedAndStartNewRunPeriod(job, timestamp, userSid);

            var operationRun = operationRunService.GetCurrent(job);
            var stage = technologyStageModelProvider[job.TechnologyStage];
            if(!stage.IsCycle(operationRun.TechnologyOperation.Id))
            {
                throw new InvalidOperationException("Not in cycle.");
            }

            var cycleRun = cycleService.GetCurrent(operationRun.Job);
            if(cycleRun == null)
            {
                throw new InvalidOperationException("Current cycle is null, can not start next cycle.");
            }

            cycleService.Complete(cycleRun, timestamp, userSid);

            EnsureOperationIsNotOvertimedOrOvertimeReasonIsSpecified(timestamp, overtime, operationRun);
            operationRunService.Complete(operationRun, timestamp, userSid, overtime);

            cycleService.Create(job, timestamp, userSid);
            // NextCycle receives the current operation itself, not its id, and yields the
            // operation that restarts its cycle.
            var firstOp = stage.NextCycle(operationRun.TechnologyOperation);
            var runPeriod = runPeriodService.GetCurrent(job);
            operationRunService.Create(job, firstOp, timestamp, userSid, runPeriod);

            NotifyUpdated(job, userSid, timestamp);
        }

        /// <summary>
        /// Leaves a cycle. The operation after the cycle must exist before anything changes. The
        /// current cycle run and operation run are then completed, and the after-cycle operation
        /// starts. Single throws if that id is not found.
        /// </summary>
        public void ExitCycle(long jobId, DateTimeOffset timestamp, string userSid, long? overtimeReasonId)
        {
            var job = InnerGetJob(jobId);
            var overtime = overtimeReasonId == null
                ? null
                : dbContext.Session.Query.SingleOrDefault<ReferenceBookReasonsOfOvertime>(overtimeReasonId);

            EnsureOperatorIsValid(job, userSid, timestamp, true);
            EnsureJobIsByTechnology(job);
            ResumeIfSuspendedAndStartNewRunPeriod(job, timestamp, userSid);

            var operationRun = operationRunService.GetCurrent(job);
            var stage = technologyStageModelProvider[job.TechnologyStage];
            if(!stage.IsCycle(operationRun.TechnologyOperation.Id))
            {
                throw new InvalidOperationException("Not in cycle.");
            }

            var afterCycleOpId = stage.NextOperationAfterCycle(operationRun.TechnologyOperation.Id);
            if(afterCycleOpId == null)
            {
                throw new InvalidOperationException("No operation after cycle.");
            }

            var cycleRun = cycleService.GetCurrent(operationRun.Job);
            if(cycleRun == null)
            {
                throw new InvalidOperationException("Current cycle is null, can not exit cycle.");
            }

            cycleService.Complete(cycleRun, timestamp, userSid);

            EnsureOperationIsNotOvertimedOrOvertimeReasonIsSpecified(timestamp, overtime, operationRun);
            operationRunService.Complete(operationRun, timestamp, userSid, overtime);

            var nextOp = dbContext.Session.Query.Single<TechnologyOperation>(afterCycleOpId);
            var runPeriod = runPeriodService.GetCurrent(job);
            operationRunService.Create(job, nextOp, timestamp, userSid, runPeriod);

            NotifyUpdated(job, userSid, timestamp);
        }

        /// <summary>
        /// Postpones the job back to (Scheduled, Postponed). postponeReasonId is resolved with
        /// SingleOrDefault, so an unknown id stores a null reason while the notification still
        /// carries the raw id.
        /// </summary>
        public void Postpone(long jobId, DateTimeOffset timestamp, string userSid, long postponeReasonId, string postponeComment, string approverSid, DateTimeOffset? postponeTimestamp = default)
        {
            var job = dbContext.Session.Query.Single<Job>(jobId);
            var postponeReason = dbContext.Session.Query.SingleOrDefault<OperationRunSuspendReason>(postponeReasonId);

            EnsureOperatorIsValid(job, userSid, timestamp, true);

            // The approval requirement is tied to the same equipment flag as out-of-order starts.
            if(job.Equipment.ForemanMustConfirmDisorderedJobStart)
            {
                EnsureUserCanApproveOperation(approverSid, ResourceManager.GetString("postponeJob"));
            }

            InnerPostpone(job, timestamp, userSid, postponeReason, postponeComment, approverSid, postponeTimestamp);

            NotifyPostponed(job, postponeReasonId, userSid, timestamp);
        }

        /// <summary>
        /// Re-plans the job on another equipment. The same planned start is kept, or the current
        /// minute is used when there is none, and the job keeps its postponed state if it had one.
        /// A pooled production job gets a duration computed for the target equipment.
        /// </summary>
        public void Move(long jobId, long equipmentId, DateTimeOffset timestamp, string userSid)
        {
            var job = dbContext.Session.Query.Single<Job>(jobId);
            var equipment = dbContext.Session.Query.Single<Equipment>(equipmentId);

            EnsureJobMoveIsAllowed(job, timestamp, userSid);

            // Start and duration are read before Unschedule, because Unschedule clears
            // PlannedStart and PlannedEnd.
            var start = job.PlannedStart ?? timeProvider.Now.StartOfMinute();
            var duration = job.PlannedEnd == null || job.PlannedStart == null ? TimeSpan.Zero : job.PlannedEnd.Value - job.PlannedStart.Value;

            if(jobPoolService.GetJobPoolItemByJob(jobId) != null)
            {
                if(job is ProductionJob productionJob)
                {
                    var stage = job?.TechnologyStage;
                    var plannedDuration = TimeSpan.Zero;
                    if(stage != null && productionJob.PlannedCount > 0)
                    {
                        plannedDuration = productionInfoDataService.GetPlannedDurationAt(stage, productionJob.PlannedCount, equipment, start);
                    }

                    // For a pooled production job, a duration of zero or less (no stage, no
                    // planned count, or a zero result) falls back to 12 hours. A pooled
                    // maintenance job keeps its planned span, or zero.
                    duration = plannedDuration > TimeSpan.Zero ? plannedDuration : TimeSpan.FromHours(12);
                }
            }
            // Captured before Unschedule resets SecondaryStatus to None.
            var wasPostponed = job.SecondaryStatus == SecondaryJobStatus.Postponed;
            Unschedule(job.Id, timestamp, userSid);
            var end = start + duration;
            // Rounds the end up to the next whole minute. Example: start 10:00 with a duration of
            // 1:30:20 gives 11:30:20, which becomes 11:31:00; an end of exactly 11:30:00 is kept.
            end = end == end.StartOfMinute() ? end : end.StartOfMinute().AddMinutes(1);

            Schedule(job.Id, equipment.Id, start, end, timestamp, userSid);

            // Unschedule does not clear the postpone fields, so the original reason, comment,
            // approver and PostponedAt are reapplied after rescheduling. Passing PostponedAt keeps
            // the original postpone time instead of the move time.
            if (wasPostponed)
            {
                var postponeReason = dbContext.Session.Query.SingleOrDefault<OperationRunSuspendReason>(job.PosponeReason.Id);
                InnerPostpone(job, timestamp, userSid, postponeReason, job.PostponeComment, job.PostponeApprovedByUser?.SID, job.PostponedAt);
            }
        }

        /// <summary>
        /// Hiding is allowed only from Postponed. The transition to PostponedHidden keeps Status
        /// Scheduled, and GetCurrentForEquipment skips such jobs.
        /// </summary>
        public void HidePostponed(long jobId, DateTimeOffset timestamp, string userSid)
        {
            var job = dbContext.Session.Query.Single<Job>(jobId);
            if(job.SecondaryStatus != SecondaryJobStatus.Postponed)
            {
                throw new InvalidOperationException("Can not hide job, SecondaryStatus != SecondaryJobStatus.Postponed.");
            }

            InnerHidePostponed(job, timestamp, userSid);

            NotifyPostponedHidden(job, userSid, timestamp);
        }

        /// <summary>
        /// A started job is rejected up front with an in-process exception. Other failures come
        /// back from SoftRemove and only the first one is thrown; a completed job yields
        /// OperationInCompleteCanNotBeDeletedException.
        /// </summary>
        public void Remove(long jobId, DateTimeOffset timestamp, string userSid)
        {
            var job = dbContext.Session.Query.Single<Job>(jobId);
            if (job.Status == JobStatus.Started)
            {
                throw new OperationInProcessCanNotBeDeletedException(job);
            }
            var errors = SoftRemove(new[] { job }, userSid, timestamp);
            if (errors.Any())
            {
                throw errors[0];
            }
        }

        /// <summary>
        /// Removes every job that is neither Started nor Completed, together with its cycle runs,
        /// operation runs and run periods. Errors are collected instead of thrown, so one failure
        /// does not stop the rest. The result holds the removal errors first, then one error per
        /// skipped job.
        /// </summary>
        public Exception[] SoftRemove(IEnumerable<Job> jobs, string userSid, DateTimeOffset timestamp)
        {
            var errors = new List<Exception>();
            var jobIds = jobs.ToArray();
            var safeToRemoveJobs = jobIds
                .Where(j => !(j.Status == JobStatus.Started || j.Status == JobStatus.Completed))
                .ToArray();
            // The DTOs are built before any removal, so the notification still carries each job's
            // data. Duplicate jobs in the input make ToDictionary throw an ArgumentException.
            Dictionary<long, JobActionBaseDto.JobDto> removedJobsInfo
                = safeToRemoveJobs.Select(x => new JobActionBaseDto.JobDto(x)).ToDictionary(x => x.Id, x => x);

            foreach(var job in safeToRemoveJobs)
            {
                try
                {
                    // Dependent rows are removed before the job itself.
                    dbContext.Session.Remove(dbContext.Session.Query.All<JobCycleRun>().Where(jcr => jcr.Job == job));
                    dbContext.Session.Remove(dbContext.Session.Query.All<JobOperationRun>().Where(jcr => jcr.Job == job));
                    dbContext.Session.Remove(dbContext.Session.Query.All<JobRunPeriod>().Where(rp => rp.Job == job));

                    job.Remove();
                }
                catch(Exception err)
                {
                    // A job whose removal failed is dropped from the notification, so only jobs
                    // that were actually removed are reported.
                    removedJobsInfo.Remove(job.Id);
                    errors.Add(err);
                }
            }

            // Registered even when no job was removed, in which case the list is empty.
            NotifyRemoved(removedJobsInfo.Values.ToArray(), userSid, timestamp);

            // Skipped jobs are those Started or Completed, so any status other than Started here
            // means Completed.
            errors.AddRange(jobIds.Except(safeToRemoveJobs).Select(j =>
                    j.Status != JobStatus.Started
                        ? (Exception)new OperationInCompleteCanNotBeDeletedException(j)
                        : new OperationInProcessCanNotBeDeletedException(j))
                .ToArray());

            return errors.ToArray();
        }

        /// <summary>
        /// Decides whether the resulting totals exceed the plan under the configured prohibition
        /// mode. Example: planned 100 with accepted 90, undefined 5 and rejected 10 gives 95
        /// (allowed) when rejects are excluded, but 105 (overproduction) when they are included.
        /// </summary>
        public bool IsOverproduction(
            JobOverproductionProhibitionType prohibitionType,
            decimal planned, decimal accepted, decimal undefined, decimal rejected)
        {
            switch (prohibitionType)
            {
                case JobOverproductionProhibitionType.NoProhibition:
                    return false;
                case JobOverproductionProhibitionType.DoNotIncludeRejectedOutput:
                    return planned < accepted + undefined;
                case JobOverproductionProhibitionType.IncludeRejectedOutput:
                    return planned < accepted + undefined + rejected;
                default:
                    throw new NotImplementedException(
                        $"JobOverproductionProhibitionType {prohibitionType} is not implemented.");
            }
        }

        /// <summary>
        /// Records a production delta for a started production job. The delta must not be all zero,
        /// the resulting totals must not break the overproduction setting, no cumulative component
        /// may go negative, and negative entries need either shift headroom or a foreman approver.
        /// Single throws when the id is not a production job.
        /// </summary>
        public void AppendQuantity(
            long id,
            QuantityModel appendedQuantity,
            OperatorComponentConsumptionDto[] components,
            string comment,
            string approverSid,
            DateTimeOffset timestamp,
            string userSid)
        {
            var job = dbContext.Session.Query.Single<ProductionJob>(id);

            if(job.Status != JobStatus.Started)
            {
                throw new InvalidOperationException($"Job status: {job.Status.GetName()}, job is not started.");
            }

            // A delta counts as zero only when all three components are zero, so a mix such as +1
            // accepted and -1 rejected is accepted.
            if(appendedQuantity.Accepted == 0m && appendedQuantity.Undefined == 0m && appendedQuantity.Rejected == 0m)
            {
                throw new ZeroProductionNotAllowed();
            }

            // Overproduction is judged on the totals as they would be after the append, not on the
            // delta alone.
            var desiredAccepted = job.ActualQuantity.Accepted + appendedQuantity.Accepted;
            var desiredUndefined = job.ActualQuantity.Undefined + appendedQuantity.Undefined;
            var desiredRejected = job.ActualQuantity.Rejected + appendedQuantity.Rejected;
            var overproduction = IsOverproduction(
                dorsanexSettings.OverproductionProhibition.Value,
                job.PlannedCount,
                desiredAccepted, desiredUndefined, desiredRejected);
            if (overproduction)
            {
                throw new OverproductionProhibitedException();
            }

            EnsureProductionNonNegative(job, appendedQuantity);
            EnsureCurrentPersonalShiftProductionNonNegativeOrApproved(
                job,
                appendedQuantity,
                userSid,
                approverSid,
                timestamp);

            var output = InnerAppendQuantity(job, appendedQuantity, components, comment, userSid, approverSid, timestamp);

            NotifyProductionConfirmed(job, appendedQuantity, output, comment, userSid, timestamp);
        }

        /// <summary>
        /// Creates the output record for the operator with the optional approver, adds the delta to
        /// the job's ActualQuantity, attaches a consumption row per component and resets the
        /// machine statistics baseline. The output is returned for the notification.
        /// </summary>
        private OperatorEquipmentJobOutput InnerAppendQuantity(ProductionJob job, QuantityModel appendedQuantity, OperatorComponentConsumptionDto[] components, string comment, string operatorSid, string approverSid, DateTimeOffset timestamp)
        {
            var @operator = userStore.GetUserBySid<User>(operatorSid, false);
            var approver = approverSid == null ? null : userStore.GetUserBySid<User>(approverSid, false);
            var quantity = new QuantityField(appendedQuantity.Accepted, appendedQuantity.Undefined, appendedQuantity.Rejected);
            var jobOutput = new OperatorEquipmentJobOutput(@operator, timestamp, quantity, comment, approver)
            {
                Job = job
            };
            // The job totals change here, after every check has already passed in the caller.
            job.ActualQuantity.Append(appendedQuantity);
            foreach(var component in components ?? Array.Empty<OperatorComponentConsumptionDto>())
            {
                // Single throws when the component id is unknown. Rows are attached through their
                // constructor, so the local is discarded.
                var consumableComponent = dbContext.Session.Query.All<ReferenceBookOfProducts>()
                    .Single(pv => pv.Id == component.ComponentId);
                var _ = new ComponentConsumption(
                    jobOutput,
                    consumableComponent,
                    component.Batch,
                    component.Quantity);
            }

            ResetMachineStatisticsOutput(job);

            return jobOutput;
        }

        /// <summary>
        /// Requires both planning permissions, then applies the requested time, actual quantity and
        /// planned quantity in that order. Each part that is present sends its own notification,
        /// and parts left null are skipped.
        /// </summary>
        public void Adjust(long jobId, JobAdjustmentRequest request)
        {
            var timestamp = timeProvider.Now;
            var userSid = userProvider.GetCurrentUserSid();
            EnsureUserCanAdjustJob(userSid);

            var job = InnerGetJob(jobId);
            AdjustActualTime(job, userSid, timestamp, request);
            AdjustActualQuantity(job, userSid, timestamp, request);
            AdjustPlannedQuantity(job, userSid, timestamp, request);
        }

        /// <summary>
        /// Writes AdjustedStart and AdjustedEnd and leaves ActualStart and ActualEnd untouched, so
        /// the recorded run stays as it was.
        /// </summary>
        private void AdjustActualTime(Job job, string userSid, DateTimeOffset timestamp, JobAdjustmentRequest request)
        {
            var reqActualTime = request.ActualTime;
            if (reqActualTime == null)
            {
                return;
            }

            job.AdjustedStart = reqActualTime.Start;
            job.AdjustedEnd = reqActualTime.End;
            NotifyUpdated(job, userSid, timestamp);
        }

        /// <summary>
        /// Production jobs only. The request holds target totals, which are turned into a delta and
        /// recorded as a normal output without approver or components. The overproduction and shift
        /// checks of AppendQuantity do not apply here.
        /// </summary>
        private void AdjustActualQuantity(Job job, string userSid, DateTimeOffset timestamp, JobAdjustmentRequest request)
        {
            if (!(request.ActualQuantity is { } reqActualQuantity) || !(job is ProductionJob prodJob))
            {
                return;
            }

            // Example: actual accepted 80 with a requested 100 gives a delta of +20, while a
            // requested 70 gives -10. Only totals below zero are rejected by
            // EnsureProductionNonNegative.
            QuantityModel quantity = reqActualQuantity.Quantity;
            quantity.Accepted -= prodJob.ActualQuantity.Accepted;
            quantity.Rejected -= prodJob.ActualQuantity.Rejected;
            quantity.Undefined -= prodJob.ActualQuantity.Undefined;

            EnsureProductionNonNegative(prodJob, quantity);

            var comment = reqActualQuantity.Comment;
            var jobOutput = InnerAppendQuantity(prodJob, quantity, Array.Empty<OperatorComponentConsumptionDto>(), comment, userSid, null, timestamp);
            NotifyProductionConfirmed(job, quantity, jobOutput, comment, userSid, timestamp);
        }

        /// <summary>
        /// Production jobs only. Zero is accepted as a planned count and only negative values are
        /// refused.
        /// </summary>
        private void AdjustPlannedQuantity(Job job, string userSid, DateTimeOffset timestamp, JobAdjustmentRequest request)
        {
            var plannedQuantity = request.PlannedQuantity;

            if (plannedQuantity == null || !(job is ProductionJob prodJob))
            {
                return;
            }

            if (plannedQuantity.Quantity < 0)
            {
                throw new InvalidOperationException("Negative planned quantity is prohibited");
            }

            prodJob.PlannedCount = plannedQuantity.Quantity;

            NotifyUpdated(job, userSid, timestamp);
        }

        /// <summary>
        /// Keeps jobs without equipment plus jobs whose equipment id is among the available
        /// equipment. The id list is fetched once per call and used inside the query.
        /// </summary>
        private IQueryable<T> FilterByEquipmentAvailability<T>(IQueryable<T> source) where T: Job
        {
            var availableEquipemnt =
                equipmentDataService.GetAvailableEquipments<EquipmentIdent>().Select(eq => eq.Id).ToArray();
            var allowedEquipment = source.Where(j => j.Equipment == null).Union(source.Where(j => j.Equipment != null && availableEquipemnt.Contains(j.Equipment.Id)).AsQueryable());
            return allowedEquipment;
        }

        private IQueryable<Job> InnerGet()
        {
            return this.FilterByEquipmentAvailability(dbContext.Session.Query.All<Job>());
        }

        private IQueryable<ProductionJob> InnerGetProduction()
        {
            return this.FilterByEquipmentAvailability(dbContext.Session.Query.All<ProductionJob>());
        }

        private IQueryable<MaintenanceJob> InnerGetMaintenance()
        {
            return this.FilterByEquipmentAvailability(dbContext.Session.Query.All<MaintenanceJob>());
        }

        /// <summary>
        /// Returns null both for an unknown id and for a job on unavailable equipment.
        /// </summary>
        public Job Get(long id)
        {
            return InnerGet().SingleOrDefault(j => j.Id == id);
        }

        /// <summary>
        /// LINQ SingleOrDefault throws when more than one visible job shares the external
        /// identifier.
        /// </summary>
        public Job GetByExternalId(string externalIdentifier)
        {
            return InnerGet().SingleOrDefault(j => j.ExternalIdentifier == externalIdentifier);
        }

        public IQueryable<Job> Get()
        {
            return InnerGet();
        }

        public IQueryable<ProductionJob> GetProduction()
        {
            return InnerGetProduction();
        }

        public IQueryable<Job> GetByEquipmentList(long[] equipmrntIdList)
        {
            return InnerGet().Where(j => j.Equipment != null && equipmrntIdList.Contains(j.Equipment.Id));
        }

        public IQueryable<ProductionJob> GetProduction(long[] equipmentId)
        {
            return InnerGetProduction().Where(p => p.Equipment != null && equipmentId.Contains(p.Equipment.Id));
        }

        /// <summary>
        /// Comparing Equipment.Id excludes unscheduled jobs, which have no equipment.
        /// </summary>
        public IQueryable<ProductionJob> GetProduction(long equipmentId)
        {
            return InnerGetProduction().Where(p => p.Equipment.Id == equipmentId);
        }

        /// <summary>
        /// Returns the first Started production job on the equipment, or null.
        /// </summary>
        public ProductionJob GetActiveProduction(long equipmentId)
        {
            return GetProduction(equipmentId).FirstOrDefault(x => x.Status == JobStatus.Started);
        }

        public IQueryable<ProductionJob> GetActiveProduction(long[] equipmentIds)
        {
            return InnerGetProduction()
                .Where(x => equipmentIds.Contains(x.Equipment.Id) && x.Status == JobStatus.Started);
        }

        /// <summary>
        /// Covers one calendar day by planned start, from date.Date inclusive to the next midnight
        /// exclusive. Example: any time on 5 March selects planned starts from 5 March 00:00 up to,
        /// but not including, 6 March 00:00.
        /// </summary>
        public IQueryable<ProductionJob> GetProduction(long equipmentId, DateTime date)
        {
            var dateFrom = date.Date;
            var dateTo = dateFrom.AddDays(1);
            return GetProduction(equipmentId).Where(x =>
                x.PlannedStart.HasValue && x.PlannedStart >= dateFrom && x.PlannedStart < dateTo);
        }

        public IQueryable<MaintenanceJob> GetMaintenance()
        {
            return InnerGetMaintenance();
        }

        public IQueryable<MaintenanceJob> GetMaintenance(long equipmentId)
        {
            return InnerGetMaintenance().Where(x => x.Equipment.Id == equipmentId);
        }

        public IQueryable<MaintenanceJob> GetMaintenance(long[] equipmentIdList)
        {
            return InnerGetMaintenance().Where(x => x.Equipment != null && equipmentIdList.Contains(x.Equipment.Id));
        }

        /// <summary>
        /// Maintenance running now or planned to start within the period on the equipment, in planned
        /// order.
        /// </summary>
        public IEnumerable<MaintenancePeriodDto> GetMaintenancePeriodsTable(IEnumerable<long> equipmentIds, DateTimeOffset start, DateTimeOffset end)
        {
            // ToArray runs the query before the mapper is applied, so MapToMaintenancePeriod works
            // on loaded entities in memory.
            return GetCurrentForEquipment(InnerGetMaintenance(), equipmentIds.ToArray(), start, end)
                .OrderBy(x => x.PlannedStart)
                .ToArray()
                .Select(jobMapper.MapToMaintenancePeriod);
        }

        public IQueryable<MaintenanceJob> GetActiveMaintenance(long[] equipmentIds)
        {
            return InnerGetMaintenance()
                .Where(x => equipmentIds.Contains(x.Equipment.Id) && x.Status == JobStatus.Started);
        }

        /// <summary>
        /// A maintenance job is in progress when its actual interval contains the time. A null
        /// ActualEnd counts as still running, and the out id is 0 when there is none.
        /// </summary>
        private bool IsMaintenanceInProgress(long equipmentId, DateTimeOffset time, out long maintenancePeriodId)
        {
            var maintenancePeriod = InnerGetMaintenance()
                .FirstOrDefault(x => x.Equipment.Id == equipmentId && x.ActualStart <= time && (x.ActualEnd >= time || x.ActualEnd == null));
            maintenancePeriodId = maintenancePeriod?.Id ?? 0L;
            return maintenancePeriod != null;
        }

        public bool IsMaintenanceInProgress(long equipmentId, DateTimeOffset time)
        {
            return IsMaintenanceInProgress(equipmentId, time, out _);
        }

        /// <summary>
        /// Returns one entry per requested id in input order. An id repeated in the input is
        /// reported each time, and ids with no running maintenance get false.
        /// </summary>
        public MaintenanceInfo[] GetMaintenanceState(long[] workCenterIds, DateTimeOffset now)
        {
            var workCentersInMaintenance = InnerGetMaintenance()
                .Where(job => workCenterIds.Contains(job.Equipment.Id) && job.ActualStart <= now &&(job.ActualEnd >= now || job.ActualEnd == null))
                .Select(job => job.Equipment.Id).ToArray();
            var isInMaintenance = new HashSet<long>(workCentersInMaintenance);
            return workCenterIds.Select(workCenterId => new MaintenanceInfo
            {
                Id = workCenterId, 
                Maintenance = isInMaintenance.Contains(workCenterId)
            }).ToArray();
        }

        /// <summary>
        /// Running jobs on the given work centers. Maintenance jobs report ProductionType
        /// Maintenance, and production jobs report their own type.
        /// </summary>
        public JobStateDto[] GetActiveJobs(long[] workCenterIds)
        {
            var projection = InnerGet()
                .Where(j => j.Status == JobStatus.Started && workCenterIds.Contains(j.Equipment.Id))
                .Select(j => new JobStateDto
                {
                    Id = j.Id,
                    WorkCenterId = j.Equipment.Id,
                    JobStatus = j.Status,
                    SecondaryJobStatus = j.SecondaryStatus,
                    ProductionType = j is MaintenanceJob
                        ? ProductionType.Maintenance
                        : (j as ProductionJob).ProductionType
                });
            return projection.ToArray();
        }

        public IEnumerable<StartedMaintenancePeriodDto> GetRunningMaintenancePeriods(long equipmentId, DateTimeOffset start, DateTimeOffset end)
        {
            var query = InnerGetMaintenance()
                .Where(x => x.Equipment.Id == equipmentId);
            return FilterRunningMaintenancePeriods(query, start, end);
        }

        public IEnumerable<StartedMaintenancePeriodDto> GetRunningMaintenancePeriods(long[] equipmentIdList, DateTimeOffset start, DateTimeOffset end)
        {
            return FilterRunningMaintenancePeriods(GetMaintenance(equipmentIdList), start, end);
        }

        /// <summary>
        /// A job overlaps the window when it started no later than end and either ended no earlier
        /// than start or has not ended yet. Example: for an 08:00 to 16:00 window, a job from 06:00
        /// to 09:00 and an open job from 07:00 qualify, but one starting at 17:00 does not.
        /// </summary>
        private IEnumerable<StartedMaintenancePeriodDto> FilterRunningMaintenancePeriods(IQueryable<MaintenanceJob> query, DateTimeOffset start, DateTimeOffset end)
        {
            return query
                .Where(x => x.ActualStart != null && ((end >= x.ActualStart && start <= x.ActualEnd) || (end >= x.ActualStart && x.ActualEnd == null)))
                .OrderBy(x => x.PlannedStart)
                .Select(x => jobMapper.MapToStartedMaintenancePeriodDto(x, end));
        }

        /// <summary>
        /// A null id list applies no equipment filter, so unscheduled jobs are kept too. A non-null
        /// list keeps only jobs on those equipment.
        /// </summary>
        private IQueryable<T> GetCurrentForEquipment<T>(IQueryable<T> jobs, long[] equipmentIdList, DateTimeOffset startDate, DateTimeOffset endDate) where T : Job
        {

            var q = equipmentIdList == null
                ? jobs
                : jobs.Where(o =>
                    o.Equipment != null &&
                    equipmentIdList.Contains(
                        o.Equipment
                            .Id));
            // Hidden postponed jobs are dropped. Started jobs are kept regardless of their planned
            // time, and other jobs are kept only when their planned start lies strictly between
            // startDate and endDate.
            return q.Where(o => o.SecondaryStatus != SecondaryJobStatus.PostponedHidden) // exclude hidden postponed jobs
                .Where(o =>
                    o.Status == JobStatus.Started ||
                    o.PlannedStart.HasValue &&
                    o.PlannedStart > startDate &&
                    o.PlannedStart < endDate);
        }

        public IQueryable<Job> GetCurrentForEquipment(long[] equipmentIdList, DateTimeOffset startDate, DateTimeOffset endDate)
        {
            return GetCurrentForEquipment(InnerGet(), equipmentIdList, startDate, endDate);
        }

        [System.ComponentModel.Description("Used to find job by external identifier unioned with by the other filter options (DORSANEX-7494)")]
        public JobCompactModel[] FindByAllJobs(string externaIdentifier, FilterOptions filter)
        {
            // Left joins on the same id tell the job subtype apart. A job with no production row
            // is reported as Maintenance, and the subtype-specific columns come from whichever row
            // matched.
            var query = InnerGet()
                .LeftJoin(dbContext.Session.Query.All<ProductionJob>(), x => x.Id, p => p.Id, (job, production) => new { job, production })
                .LeftJoin(dbContext.Session.Query.All<MaintenanceJob>(), x => x.job.Id, m => m.Id, (x, maintenance) => new { x.job, x.production, maintenance })
                .Select(x => new JobCompactModel()
                {
                    Id = x.job.Id,
                    ExternalIdentifier = x.job.ExternalIdentifier,
                    IsImported = x.job.ExternalIdentifier != null,
                    EquipmentId = x.job.Equipment.Id,
                    EquipmentName = x.job.Equipment.Name,
                    Name = x.job.Name,
                    ProductionType = x.production != null ? x.production.ProductionType : ProductionType.Maintenance,
                    PlannedStart = x.job.PlannedStart,
                    PlannedEnd = x.job.PlannedEnd,
                    ActualStart = x.job.ActualStart,
                    ActualEnd = x.job.ActualEnd,
                    Status = x.job.Status,
                    SecondaryStatus = x.job.SecondaryStatus,
                    ProductVersionId = x.production.ProductVersion.Id,
                    ProductVersionName = x.production.ProductVersion.Name,
                    TechnologyStageId = x.production.TechnologyStage.Id,
                    TechnologyStageName = x.job.TechnologyStage != null ? 
                        $"{x.job.TechnologyStage.TechnologyVersion.Name} ({x.job.TechnologyStage.Name})" : null,
                    PlannedQuantity = x.production.PlannedCount,
                    MaintenanceCause = x.maintenance.Cause,
                    MaintenanceType = x.maintenance.Type
                });
            // The same projection runs twice: once for an exact external identifier match and once
            // with the filter options. Union then merges the two arrays, dropping elements the
            // default equality comparer for JobCompactModel treats as equal.
            var result = query
                .Where(x => x.ExternalIdentifier == externaIdentifier)
                .ToArray();
            var metResult = query.Options(filter).ToArray();
            return result.Union(metResult).ToArray();
        }

        /// <summary>
        /// Non-production jobs have no programs. InnerGetJob throws for unknown or hidden ids.
        /// </summary>
        public ControlProgramInfo[] GetAvailableControlPrograms(long jobId)
        {
            if(!(InnerGetJob(jobId) is ProductionJob job))
            {
                return Array.Empty<ControlProgramInfo>();
            }

            // Control program links on the job take precedence. When there is at least one, the
            // program versions recorded on the job are not returned at all.
            var documentLinks = job.DocumentLinks.Where(x => x.DocumentType == DocumentLinkType.ControlProgram);

            if(documentLinks.Any())
            {
                return documentLinks.Select(x => new ControlProgramInfo
                {
                    Id = x.Id,
                    Source = ControlProgramSource.Link,
                    Name = x.Link
                }).ToArray();
            }

            // Otherwise, returns each distinct program version recorded for the job's operations,
            // provided it has a file.
            return
                job.ProgramVersions
                    .Where(x => x.ProgramVersion.File != null)
                    .Select(x => x.ProgramVersion).Distinct()
                    .Select(
                        x => new ControlProgramInfo
                        {
                            Id = x.Id,
                            Source = ControlProgramSource.ProgramVersion,
                            Name = x.ControlProgram.Name,
                            FileName = x.FileName,
                            Comment = x.ControlProgram.Comment,
                            LastChange = x.FileModificationDate,
                            IsAccepted = x.IsAccepted
                        }).ToArray();
        }

        /// <summary>
        /// Reports zero when OvertimeByOperator is off or the job is not visible. Otherwise, it
        /// measures the job's run periods against its planned span, which is zero without planned
        /// times.
        /// </summary>
        public TimeSpan GetJobOvertimeDuration(long jobId, DateTimeOffset atTime)
        {
            if(!dorsanexSettings.OvertimeByOperator.Value)
            {
                return TimeSpan.Zero;
            }

            var job = Get(jobId);
            if(job == null)
            {
                return TimeSpan.Zero;
            }

            var runPeriods = runPeriodService.GetByJob(job).ToArray();
            var plannedDuration = job.PlannedEnd.HasValue && job.PlannedStart.HasValue
                    ? job.PlannedEnd.Value - job.PlannedStart.Value
                    : TimeSpan.Zero;
            return RunDurationCalculator.GetOvertimeDuration(runPeriods, atTime, plannedDuration, OvertimeRule.Create(dorsanexSettings));
        }

        /// <summary>
        /// False when the setting is off or there is no current operation run. Otherwise, it
        /// compares the run's periods with its technology operation's planned Duration.
        /// </summary>
        public bool IsCurrentOperationOvertimed(long jobId, DateTimeOffset atTime)
        {
            if(!dorsanexSettings.OvertimeByOperator.Value)
            {
                return false;
            }

            var currentOperation = GetCurrentTechnologyOperationRun(jobId);
            if(currentOperation == null)
            {
                return false;
            }

            var runPeriods = currentOperation.JobRunPeriods.ToArray();
            var duration = currentOperation.TechnologyOperation.Duration;
            return RunDurationCalculator.GetOvertimeDuration(runPeriods, atTime, duration, OvertimeRule.Create(dorsanexSettings)) > TimeSpan.Zero;
        }

        /// <summary>
        /// Only visible production jobs are looked up, and the result of that lookup is passed to
        /// operationRunService.GetCurrent.
        /// </summary>
        public JobOperationRun GetCurrentTechnologyOperationRun(long jobId)
        {
            var job = InnerGetProduction().SingleOrDefault(j => j.Id == jobId);
            return operationRunService.GetCurrent(job);
        }

        /// <summary>
        /// Candidate jobs are Scheduled on the equipment, with a planned start strictly inside the
        /// window.
        /// </summary>
        public long[] GetNextAvailableJobIds(long equipmentId, DateTimeOffset startDate, DateTimeOffset endDate)
        {
            var jobs = InnerGet()
                .Where(j => j.Equipment.Id == equipmentId)
                .Where(x => x.Status == JobStatus.Scheduled)
                .Where(x => x.PlannedStart.HasValue && x.PlannedStart > startDate && x.PlannedStart < endDate);

            // The earliest postponed job is listed before the earliest job with no secondary
            // status, and either may be missing. GuardCannotStartDisorderedJob accepts a start
            // only for one of these ids.
            var nextPlanned = jobs.Where(x => x.SecondaryStatus == SecondaryJobStatus.Postponed).OrderBy(x => x.PlannedStart).FirstOrDefault();
            var nextUnordered = jobs.Where(x => x.SecondaryStatus == SecondaryJobStatus.None).OrderBy(x => x.PlannedStart).FirstOrDefault();

            var result = new List<long>();
            if(nextPlanned != null)
            {
                result.Add(nextPlanned.Id);
            }
            if(nextUnordered != null)
            {
                result.Add(nextUnordered.Id);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Returns false when Get yields null, because a null job is not a ProductionJob.
        /// </summary>
        public bool IsJobUnderproduction(long jobId)
        {
            var job = Get(jobId);
            return IsJobUnderproduction(job);
        }

        public IEnumerable<StartedInnovationPeriodDto> GetRunningInnovationPeriods(long equipmentId, DateTimeOffset start, DateTimeOffset end)
        {
            return GetRunningInnovationPeriods(new[] { equipmentId }, start, end);
        }

        /// <summary>
        /// Both GetRunning*Periods families select visible production jobs on the listed equipment
        /// by ProductionType, then apply the same overlap filter as maintenance.
        /// </summary>
        public IEnumerable<StartedInnovationPeriodDto> GetRunningInnovationPeriods(long[] equipmentIdList, DateTimeOffset start, DateTimeOffset end)
        {
            var query = GetProduction(equipmentIdList)
                .Where(x => x.ProductionType == ProductionType.Innovation);

            return FilterRunningInnovationPeriods(query, start, end);
        }

        public IEnumerable<StartedAdjustmentPeriodDto> GetRunningAdjustmentPeriods(long equipmentId, DateTimeOffset start, DateTimeOffset end)
        {
            return GetRunningAdjustmentPeriods(new[] { equipmentId }, start, end);
        }

        public IEnumerable<StartedAdjustmentPeriodDto> GetRunningAdjustmentPeriods(long[] equipmentIdList, DateTimeOffset start, DateTimeOffset end)
        {
            var query = GetProduction(equipmentIdList)
                .Where(x => x.ProductionType == ProductionType.Adjustment);

            return FilterRunningAdjustmentPeriods(query, start, end);
        }

        public IEnumerable<StartedProductionPeriodDto> GetRunningProductionPeriods(long equipmentId, DateTimeOffset start, DateTimeOffset end, ProductionType productionType)
        {
            return GetRunningProductionPeriods(new[] { equipmentId }, start, end, productionType);
        }

        public IEnumerable<StartedProductionPeriodDto> GetRunningProductionPeriods(long[] equipmentIdList, DateTimeOffset start, DateTimeOffset end, ProductionType productionType)
        {
            var query = GetProduction(equipmentIdList)
                .Where(x => x.ProductionType == productionType);

            return FilterRunningProductionPeriods(query, start, end);
        }

        /// <summary>
        /// Operators get an asymmetric window from separate before and after settings, while
        /// foremen and mechanics get a symmetric one. Example: a foreman setting of 8 at 12:00
        /// gives 04:00 to 20:00. Any other role gets the empty window (now, now).
        /// </summary>
        public (DateTimeOffset start, DateTimeOffset end) GetJobsLoadPeriodHours(EquipmentStaffRole role, DateTimeOffset now)
        {
            switch (role)
            {
                case EquipmentStaffRole.Operator:
                    return (now - TimeSpan.FromHours((double)dorsanexSettings.OperatorJobsLoadPeriodHoursBefore.Value),
                        now + TimeSpan.FromHours((double) dorsanexSettings.OperatorJobsLoadPeriodHoursAfter.Value));
                case EquipmentStaffRole.Foreman:
                    return (now - TimeSpan.FromHours((double)dorsanexSettings.JobsLoadPeriodHoursForForeman.Value),
                        now + TimeSpan.FromHours((double) dorsanexSettings.JobsLoadPeriodHoursForForeman.Value));
                case EquipmentStaffRole.Mechanic:
                    return (now - TimeSpan.FromHours((double)dorsanexSettings.JobsLoadPeriodHoursForMaintenance.Value),
                        now + TimeSpan.FromHours((double) dorsanexSettings.JobsLoadPeriodHoursForMaintenance.Value));
                default:
                    return (now, now);
            }
        }

        /// <summary>
        /// For each job running on the work centers, the name of the operator who started its latest
        /// run period.
        /// </summary>
        public (long jobId, string operatorName)[] GetActiveOperatorNames(long[] workCenterIds)
        {
            // First collects the ids of running, visible jobs on the given work centers.
            var activeJobIds = InnerGet()
                .Where(j => j.Status == JobStatus.Started && j.Equipment != null && workCenterIds.Contains(j.Equipment.Id))
                .Select(j => j.Id)
                .ToArray();

            // Run periods are loaded into memory and then grouped. For each job, the period with
            // the latest Start supplies the operator's DisplayName, or null when it has no
            // StartOperator. Jobs without any run period do not appear.
            return dbContext.Session.Query.All<JobRunPeriod>()
                .Where(p => activeJobIds.Contains(p.Job.Id))
                .ToArray()
                .GroupBy(p => p.Job.Id)
                .Select(g => g.OrderByDescending(p => p.Start).First())
                .Select(p => (p.Job.Id, p.StartOperator?.DisplayName))
                .ToArray();
        }

        /// <summary>
        /// Reads the job directly from the session, so the availability filter does not apply.
        /// Media files are gathered from the job, its technology version, its stage and each stage
        /// operation, followed by the job's document links other than control programs.
        /// </summary>
        public MediaInfoDto[] GetMediaInfos(long jobId)
        {
            var job = dbContext.Session.Query.SingleOrDefault<Job>(jobId);
            if (job == null)
            {
                return Array.Empty<MediaInfoDto>();
            }
            var mediaFiles = new List<MediaFile>();
            mediaFiles.AddRange(job.MediaFiles.ToArray());
            if (job.TechnologyStage != null)
            {
                var stage = job.TechnologyStage;
                mediaFiles.AddRange(stage.TechnologyVersion.MediaFiles);
                mediaFiles.AddRange(stage.MediaFiles.ToArray());
                mediaFiles.AddRange(stage.Operations.SelectMany(x => x.MediaFiles).ToArray());
            }

            var mediaFilesInfo = mediaInfoMapper.Map(mediaFiles.AsQueryable()).ToArray();
            var documentInfo = mediaInfoMapper.Map(job.DocumentLinks.Where(x => x.DocumentType != DocumentLinkType.ControlProgram)).ToArray();
            return mediaFilesInfo.Concat(documentInfo).ToArray();
        }

        /// <summary>
        /// An unknown operation id yields an empty array instead of an exception.
        /// </summary>
        public MediaInfoDto[] GetMediaInfosForOperation(long technologyOperationId)
        {
            var operation = dbContext.Session.Query.SingleOrDefault<TechnologyOperation>(technologyOperationId);
            if (operation == null)
            {
                return Array.Empty<MediaInfoDto>();
            }
            return mediaInfoMapper.Map(operation.MediaFiles).ToArray();
        }

        #region State machine

        /// <summary>
        /// The single place where Status and SecondaryStatus change. It refuses completed jobs and
        /// unlisted transitions, and it refuses timestamps earlier than the current run period's
        /// start. It then stops that period and opens a new running or suspended period when the
        /// target state calls for one.
        /// </summary>
        private void InnerChangeStatus(Job job, JobStatus newStatus, SecondaryJobStatus newSecondaryStatus, DateTimeOffset timestamp, string userSid, OperationRunSuspendReason suspendReason = null, string suspendComment = null)
        {
            GuardJobIsNotCompleted(job);

            // Transitions are looked up by the current (status, secondary status) pair. A null
            // entry means no transition is allowed from that pair.
            var transitions = Job.AllowedStatusTransitions[(job.Status, job.SecondaryStatus)];
            if(transitions == null || !transitions.Contains((newStatus, newSecondaryStatus)))
            {
                throw new InvalidOperationException($"Job '{job}' can't change state from '{job.Status.GetName()}, {job.SecondaryStatus.GetName()}' to '{newStatus.GetName()}, {newSecondaryStatus.GetName()}'");
            }

            // Keeps run periods in time order. Example: a period that started at 10:00 rejects a
            // change stamped 09:59.
            var runPeriod = runPeriodService.GetCurrent(job);
            if(runPeriod != null && timestamp < runPeriod.Start)
            {
                throw new ArgumentException("Timestamp is before previous timestamp.");
            }

            job.Status = newStatus;
            job.SecondaryStatus = newSecondaryStatus;

            // The same user stops the old period and opens the new one. The target pairs (Started,
            // None) and (Started, Paused) create a period, while every other target only stops the
            // current one.
            var dbUser = userStore.GetUserBySid<DorsanexUser>(userSid, false);
            runPeriod?.Stop(timestamp, dbUser);

            if(job.Status == JobStatus.Started && job.SecondaryStatus == SecondaryJobStatus.None)
            {
                JobRunPeriod.CreateRunning(job, timestamp, dbUser);
            }

            if(job.Status == JobStatus.Started && job.SecondaryStatus == SecondaryJobStatus.Paused)
            {
                JobRunPeriod.CreateSuspended(job, timestamp, dbUser, suspendReason, suspendComment);
            }
        }

        /// <summary>
        /// Production jobs need a positive PlannedCount; zero is allowed only for Adjustment jobs.
        /// The status change comes first, so a refused transition leaves the planned times and
        /// equipment untouched.
        /// </summary>
        private void InnerSchedule(Job job, Equipment equipment, DateTimeOffset plannedStart, TimeSpan duration, DateTimeOffset timestamp, string userSid)
        {
            if(equipment == null)
            {
                throw new ArgumentNullException(nameof(equipment));
            }

            if(job is ProductionJob productionJob && (productionJob.PlannedCount == 0m
                                                  && productionJob.ProductionType != ProductionType.Adjustment
                                                  || productionJob.PlannedCount < 0m))
            {
                throw new InvalidOperationException();
            }

            InnerChangeStatus(job, JobStatus.Scheduled, SecondaryJobStatus.None, timestamp, userSid);
            job.PlannedStart = plannedStart;
            job.PlannedEnd = plannedStart + duration;
            job.Equipment = equipment;
        }

        /// <summary>
        /// Resets the job to (New, None) and clears its planned times and equipment. The postpone
        /// fields are not touched.
        /// </summary>
        private void InnerUnschedule(Job job, DateTimeOffset timestamp, string userSid)
        {
            InnerChangeStatus(job, JobStatus.New, SecondaryJobStatus.None, timestamp, userSid);
            job.PlannedStart = null;
            job.PlannedEnd = null;
            job.Equipment = null;
        }

        /// <summary>
        /// The technology version must be active at the start time. The approver is optional,
        /// because TryGetUserBySid leaves approverUser unset when the SID does not resolve.
        /// </summary>
        private void InnerStart(Job job, DateTimeOffset timestamp, string userSid, string approverSid, int? channelNumber)
        {
            job.TechnologyStage?.TechnologyVersion.EnsureActive(timestamp);
            if(job.ActualStart.HasValue)
            {
                throw new InvalidOperationException($"Job Id={job.Id} is already started.");
            }
            userStore.TryGetUserBySid<DorsanexUser>(approverSid, out var approverUser);
            InnerChangeStatus(job, JobStatus.Started, SecondaryJobStatus.None, timestamp, userSid);
            job.ActualStart = timestamp;
            job.StartOperator = userStore.GetUserBySid<DorsanexUser>(userSid, false);
            job.UnorderedStartApprovedByUser = approverUser;
            job.ChannelNumber = channelNumber;
        }

        /// <summary>
        /// Moves the job to Completed, with the Rescheduled secondary status when requested, then
        /// records the end time, the end operator, the optional approver and the overtime reason
        /// durations. Reasons are appended to any that are already stored.
        /// </summary>
        private void InnerComplete(
            Job job,
            DateTimeOffset timestamp,
            string userSid,
            string approverSid,
            (TimeSpan Duration, ReferenceBookReasonsOfOvertime Reason)[] overtimeReasonDurations,
            string overtimeComment,
            bool reschedule)
        {
            userStore.TryGetUserBySid<DorsanexUser>(approverSid, out var approverUser);
            InnerChangeStatus(
                job,
                JobStatus.Completed,
                reschedule ? SecondaryJobStatus.Rescheduled : SecondaryJobStatus.None,
                timestamp,
                userSid);
            job.ActualEnd = timestamp;
            job.EndOperator = userStore.GetUserBySid<DorsanexUser>(userSid, false);
            job.UnfinishedCompletionApprovedByUser = approverUser;
            if(overtimeReasonDurations != null)
            {
                job.OvertimeReasonDurations.AddRange(
                    overtimeReasonDurations.Select(x => new JobOvertimeReasonDuration
                    {
                        OvertimeReason = x.Reason,
                        Duration = x.Duration
                    }));
            }
            job.OvertimeComment = overtimeComment;
        }

        private void InnerSuspend(Job job, DateTimeOffset timestamp, string userSid, OperationRunSuspendReason suspendReason, string suspendComment)
        {
            InnerChangeStatus(job, JobStatus.Started, SecondaryJobStatus.Paused, timestamp, userSid, suspendReason, suspendComment);
        }

        private void InnerResume(Job job, DateTimeOffset timestamp, string userSid)
        {
            InnerChangeStatus(job, JobStatus.Started, SecondaryJobStatus.None, timestamp, userSid);
        }

        /// <summary>
        /// Postponing keeps the job Scheduled with secondary status Postponed and records who
        /// postponed it, why, when, and who approved it. A null postponeTimestamp falls back to
        /// timestamp, while Move passes the original time to keep it.
        /// </summary>
        private void InnerPostpone(Job job, DateTimeOffset timestamp, string userSid, OperationRunSuspendReason postponeReason, string postponeComment, string approverSid, DateTimeOffset? postponeTimestamp = default)
        {
            if (postponeTimestamp == null)
            {
                postponeTimestamp = timestamp;
            }
            var dbUser = userStore.GetUserBySid<DorsanexUser>(userSid, false);
            userStore.TryGetUserBySid<DorsanexUser>(approverSid, out var approverUser);
            InnerChangeStatus(job, JobStatus.Scheduled, SecondaryJobStatus.Postponed, timestamp, userSid);
            job.PosponeReason = postponeReason;
            job.PostponeComment = postponeComment;
            job.PostponedBy = dbUser;
            job.PostponedAt = postponeTimestamp;
            job.PostponeApprovedByUser = approverUser;
        }

        /// <summary>
        /// Only the secondary status changes, and the postpone details stay on the job.
        /// </summary>
        private void InnerHidePostponed(Job job, DateTimeOffset timestamp, string userSid)
        {
            InnerChangeStatus(job, JobStatus.Scheduled, SecondaryJobStatus.PostponedHidden, timestamp, userSid);
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Uses the same overlap rule as FilterRunningMaintenancePeriods, ordered by planned start.
        /// The mapper receives the window end for each job.
        /// </summary>
        private IEnumerable<StartedProductionPeriodDto> FilterRunningProductionPeriods(IQueryable<ProductionJob> query, DateTimeOffset start, DateTimeOffset end)
        {
            return query
                .Where(x => x.ActualStart != null && ((end >= x.ActualStart && start <= x.ActualEnd) || (end >= x.ActualStart && x.ActualEnd == null)))
                .OrderBy(x => x.PlannedStart)
                .Select(x => jobMapper.MapToStartedProductionPeriodDto(x, end));
        }

        private IEnumerable<StartedInnovationPeriodDto> FilterRunningInnovationPeriods(IQueryable<ProductionJob> query, DateTimeOffset start, DateTimeOffset end)
        {
            return query
                .Where(x => x.ActualStart != null && ((end >= x.ActualStart && start <= x.ActualEnd) || (end >= x.ActualStart && x.ActualEnd == null)))
                .OrderBy(x => x.PlannedStart)
                .Select(x => jobMapper.MapToStartedInnovationPeriodDto(x, end));
        }

        private IEnumerable<StartedAdjustmentPeriodDto> FilterRunningAdjustmentPeriods(IQueryable<ProductionJob> query, DateTimeOffset start, DateTimeOffset end)
        {
            return query
                .Where(x => x.ActualStart != null && ((end >= x.ActualStart && start <= x.ActualEnd) || (end >= x.ActualStart && x.ActualEnd == null)))
                .OrderBy(x => x.PlannedStart)
                .Select(x => jobMapper.MapToStartedAdjustmentPeriodDto(x, end));
        }

        /// <summary>
        /// Rejected output does not count toward the plan. Example: planned 100 with accepted 90
        /// and undefined 5 is underproduction; adding 5 more undefined is not.
        /// </summary>
        private bool IsJobUnderproduction(Job job)
        {
            var productionJob = job as ProductionJob;
            return productionJob != null &&
                   productionJob.ActualQuantity.Accepted + productionJob.ActualQuantity.Undefined < productionJob.PlannedCount;
        }

        /// <summary>
        /// Only production jobs are affected. The newest statistics event for the equipment's
        /// driver and the job's channel, or the main channel when none was chosen, supplies the
        /// baseline in PrevMachineStatisticsTotalCount. The baseline is 0 when no event exists, and
        /// MachineStatisticsCount restarts at 0.
        /// </summary>
        private void ResetMachineStatisticsOutput(Job job)
        {
            if (job is not ProductionJob prodJob)
            {
                return;
            }

            var driverIdentifier = job.Equipment.DriverIdentifier;
            var channelForJob = job.ChannelNumber ?? job.Equipment.MainChannel;

            var machineStatistics = dbContext.Session.Query.All<MachineStatisticsEvent>()
                .Where(x => x.DriverIdentifier == driverIdentifier)
                .Where(x => x.Number == channelForJob)
                .OrderByDescending(x => x.TimeStamp)
                .FirstOrDefault();

            prodJob.PrevMachineStatisticsTotalCount = machineStatistics?.TotalNumberOfMachinedParts ?? 0;
            prodJob.MachineStatisticsCount = 0;
        }

        /// <summary>
        /// Splits a total into splitCount parts with the given number of decimals, so that earlier
        /// parts are at most one unit larger than later ones. Example: 10 into 3 with 0 decimals
        /// gives 4, 3, 3; 1.00 into 3 with 2 decimals gives 0.34, 0.33, 0.33.
        /// </summary>
        public static decimal[] GetSplitCount(decimal totalCount, int splitCount, int digitsAfterPoint)
        {
            if (splitCount <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(splitCount));
            }
            if (digitsAfterPoint < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(digitsAfterPoint));
            }
            // The total is scaled to whole units and floored, so digits beyond the requested
            // precision are dropped. Example: 1.005 with 2 decimals becomes 100 units and sums to
            // 1.00. Convert.ToInt32 throws OverflowException when the scaled value exceeds the
            // Int32 range.
            var divisor = Convert.ToDecimal(Math.Pow(10, digitsAfterPoint));
            var wholePart = Convert.ToInt32(Math.Floor(totalCount * divisor));
            var remainder = wholePart % splitCount;
            var quotient = wholePart / splitCount;
            var result = new decimal[splitCount];
            for (int i = 0; i < splitCount; i++)
            {
                // The remainder is spread one unit at a time over the first parts. The integer sum
                // is divided by the decimal divisor, which gives a decimal result.
                result[i] = (quotient + (remainder > 0 ? 1 : 0)) / divisor;
                remainder--;
            }

            return result;
        }

        #endregion
    }
}
