/*
 * Turns stored jobs into the shapes used by the operator terminal, the edit form, the job grid and
 * the maintenance and started-period views. The terminal path loads the job query into memory and
 * then, for each job, reads its run periods, its open operation run and its pool item through the
 * ambient Query. It passes the open run to the run mapper and the action provider. The edit path
 * branches on the job's runtime type to add production (pool and component reservations) or
 * maintenance data. The grid path returns an untranslated IQueryable built from left joins, and
 * the period mappers work from the entity and the clock.
 */
using System;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using AutoMapper.QueryableExtensions;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using DriverDeviceClass = Lanlafen.DORSANEX.Contracts.DriverDeviceClass;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Builds the edit, grid, period and started-period shapes from stored jobs. MapToEdit and
    /// MapToJobGridDto read through the ambient Query, so they must run inside an active session.
    /// </summary>
    public class JobMapper
    {
        /// <summary>
        /// Its map configuration drives the component-reservation projection in MapToEdit; no other
        /// method uses it.
        /// </summary>
        private readonly IJobComponentMapper jobComponentMapper;
        /// <summary>
        /// Decides the terminal's actions from status, secondary status, stage id, open run and
        /// pool, any of which but the statuses may be null.
        /// </summary>
        private readonly JobAvailableActionsProvider jobAvailableActionsProvider;
        /// <summary>
        /// Converts the open operation run once per job; that single result feeds the technology
        /// part, the completed duration and the PCD check.
        /// </summary>
        private readonly JobTechnologyOperationRunMapper jobTechnologyOperationRunMapper;
        /// <summary>
        /// Finds the user's open personal shift on a work centre, which bounds the per-shift output
        /// quantity.
        /// </summary>
        private readonly IPersonalShiftService personalShiftService;
        /// <summary>
        /// Resolves the terminal user from a SID and turns a job's CreatedBy into a display name.
        /// </summary>
        private readonly IUserStore userStore;

        /// <summary>
        /// Dependencies are stored without checks, so a null one only fails when a method that uses
        /// it runs.
        /// </summary>
        public JobMapper(
            IJobComponentMapper jobComponentMapper,
            JobAvailableActionsProvider jobAvailableActionsProvider,
            JobTechnologyOperationRunMapper jobTechnologyOperationRunMapper,
            IPersonalShiftService personalShiftService,
            IUserStore userStore)
        {
            this.jobComponentMapper = jobComponentMapper;
            this.jobAvailableActionsProvider = jobAvailableActionsProvider;
            this.jobTechnologyOperationRunMapper = jobTechnologyOperationRunMapper;
            this.personalShiftService = personalShiftService;
            this.userStore = userStore;
        }

        /// <summary>
        /// The operator terminal's jobs. Runs inside an active session; the current personal shift
        /// quantity of a production job is the given user's.
        /// </summary>
        public JobDto[] Map(IQueryable<Job> jobs, string userSid)
        {
            // Resolved once and shared by every job in the batch; if it yields null, each job's
            // per-shift quantity is the empty model.
            var user = userStore.GetUserInfoBySid(userSid);
            // ToArray runs the job query before mapping, so each job's own lookups run as separate
            // queries instead of inside the job query's translation. For N jobs that is three
            // Query.All reads per job, plus whatever the entity navigations load.
            return jobs.ToArray().Select(job => Map(job, user)).ToArray();
        }

        /// <summary>
        /// Flattens one job into the terminal DTO, combining the entity's own fields with its run
        /// periods, open run and pool item.
        /// </summary>
        private JobDto Map(Job job, UserInfo user)
        {
            // All of the job's run periods are loaded once and reused for both the current period
            // and LastStartTimeOfJob.
            var runPeriods = Query.All<JobRunPeriod>().Where(x => x.Job.Id == job.Id).ToArray();
            // The current period is the open one (End null) with the latest Start. With open
            // periods starting at 09:00 and 10:00, the 10:00 one is used; with none open it is
            // null and Suspend stays null.
            var currentPeriod = runPeriods.Where(x => x.End == null).OrderByDescending(x => x.Start).FirstOrDefault();
            // Takes an open run (EndTime null) with no ordering applied. With no open run, the run
            // DTO, the current operation, LastStartTime and the completed duration all come out
            // empty or zero.
            var currentRun = Query.All<JobOperationRun>().Where(x => x.Job.Id == job.Id).Where(x => x.EndTime == null).FirstOrDefault();
            // Mapped once, so Technology.OperationRun, the completed duration and
            // ControlProgramCanBeUploaded all read the same object.
            var currentRunDto = currentRun != null ? jobTechnologyOperationRunMapper.Map(currentRun) : null;
            // SingleOrDefault throws if two pool items reference the job. With none, PoolInfo is
            // null and the action provider gets a null pool.
            var jobPoolItem = Query.All<JobPoolItem>().SingleOrDefault(c => c.Job.Id == job.Id);
            // Collected once for the four Has… flags; only Contains is asked, so repeated link
            // types change nothing.
            var documentTypes = job.DocumentLinks.Select(x => x.DocumentType).ToArray();
            // PlannedDuration is 0 if either planned bound is null; 08:00 to 10:30 gives
            // 9,000,000. Suspend appears only while the current open period is Suspended, and it
            // takes its reason, operator and time from that period. A job with no open run can
            // take a control program, since null differs from PCD. Each pool structure entry adds
            // its equipment id, or else every work centre id of its group. OperatorName prefers
            // the current period's starter over the job's. ChannelName is the PCD antenna whose
            // Identifier equals ChannelNumber.
            return new JobDto
            {
                Id = job.Id,
                VersionId = job.VersionId,
                Status = job.Status,
                SecondaryStatus = job.SecondaryStatus,
                EquipmentId = job.Equipment?.Id ?? 0,
                EquipmentName = job.Equipment?.Name,
                PlannedStart = job.PlannedStart,
                PlannedDuration = (job.PlannedEnd - job.PlannedStart)?.TotalMilliseconds ?? 0,
                ActualStart = job.ActualStart,
                ActualEnd = job.ActualEnd,
                AdjustedStart = job.AdjustedStart,
                AdjustedEnd = job.AdjustedEnd,
                Description = job.Description,
                Comment = job.Comment,
                Suspend = currentPeriod is { Status: RunPeriodStatus.Suspended }
                    ? new SuspendDto
                    {
                        LastSuspendTime = currentPeriod.Start,
                        CurrentSuspendReason = MapReason(currentPeriod.OperationRunSuspendReason, currentPeriod.StartOperator, currentPeriod.Start, currentPeriod.OperationRunSuspendComment),
                    }
                    : null,
                Postpone = job.PosponeReason != null
                    ? MapReason(job.PosponeReason, job.PostponedBy, job.PostponedAt, job.PostponeComment)
                    : null,
                Underproduction = job is ProductionJob { UnderproductionReason: { } underproductionReason } underproducedJob
                    ? new OperationRunSuspendReasonDto
                    {
                        Name = underproductionReason.Name,
                        Color = underproductionReason.Color,
                        ChangedByUserName = underproducedJob.UnfinishedCompletionApprovedByUser?.DisplayName,
                        SuspendComment = underproducedJob.UnderproductionComment,
                    }
                    : null,
                // The last run's first working period and the job's latest working period.
                LastStartTime = currentRun?.JobRunPeriods.Where(x => x.Status == RunPeriodStatus.Running).Select(x => (DateTimeOffset?)x.Start).Min(),
                LastStartTimeOfJob = runPeriods.Where(x => x.Status == RunPeriodStatus.Running).Select(x => (DateTimeOffset?)x.Start).Max(),
                CurrentCompletedRunDurationMilliseconds = currentRunDto?.CurrentCompletedRunDurationMilliseconds ?? 0,
                AvailableActions = jobAvailableActionsProvider.GetAvailableActions(job.Status, job.SecondaryStatus, job.TechnologyStage?.Id, currentRun, jobPoolItem?.JobPool),
                Maintenance = job is MaintenanceJob maintenanceJob
                    ? new MaintenanceDto
                    {
                        Type = maintenanceJob.Type,
                        Cause = maintenanceJob.Cause,
                        Mode = maintenanceJob.Mode,
                    }
                    : null,
                Production = job is ProductionJob productionJob
                    ? new ProductionDto
                    {
                        Order = productionJob.Name,
                        PlannedCount = productionJob.PlannedCount,
                        ProductName = productionJob.ProductVersion?.Product?.Name,
                        ProductCode = productionJob.ProductVersion?.Product?.Code,
                        Quantity = new QuantityModel(productionJob.ActualQuantity.Accepted, productionJob.ActualQuantity.Undefined, productionJob.ActualQuantity.Rejected),
                        ProductionType = productionJob.ProductionType,
                        Technology = job.TechnologyStage is { } stage
                            ? new TechnologyDto
                            {
                                TechnologyStageId = stage.Id,
                                TechnologyVersionName = stage.TechnologyVersion?.Name,
                                TechnologyStageName = stage.Name,
                                CurrentOperation = currentRun != null
                                    ? new TechnologyOperationDto
                                    {
                                        TechnologyOperationId = currentRun.TechnologyOperation.Id,
                                        TechnologyOperationRunId = currentRun.Id,
                                    }
                                    : null,
                                OperationRun = currentRunDto,
                            }
                            : null,
                        CurrentPersonalShiftQuantity = GetCurrentPersonalShiftQuantity(productionJob, user),
                    }
                    : null,
                IsImported = job.IsImported,
                ExternalIdentifier = job.ExternalIdentifier,
                HasDesignDocumentation = documentTypes.Contains(DocumentLinkType.DesignDocumentation),
                HasTechicalDocumentation = documentTypes.Contains(DocumentLinkType.TechnicalDocumentation),
                HasControlProgram = documentTypes.Contains(DocumentLinkType.ControlProgram),
                HasAdjustmentMap = documentTypes.Contains(DocumentLinkType.AdjustmentMap),
                HasMediaFiles = job.HasMedia(),
                Tags = job.Tags.Select(x => new JobTagDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    Icon = x.Icon,
                    Color = x.Color,
                    Text = x.Text,
                }).ToArray(),
                CreatedBy = userStore.TryGetUserInfo(job.CreatedBy, out var createdBy, true) ? createdBy.DisplayName : null,
                CreatedOn = job.CreatedOn,
                // A PCD operation in progress takes no control program, as on the job detail card.
                ControlProgramCanBeUploaded = currentRunDto?.Category != TechnologyOperationCategory.PCD,
                MachineStatisticsCount = (job as ProductionJob)?.MachineStatisticsCount ?? 0,
                PoolInfo = jobPoolItem != null
                    ? new JobPoolInfoDto
                    {
                        Id = jobPoolItem.JobPool.Id,
                        Name = jobPoolItem.JobPool.Name,
                        Order = jobPoolItem.Order,
                        Workcenters = jobPoolItem.JobPool.Structure
                            .ToArray()
                            .SelectMany(s => s.Equipment is not null ? [s.Equipment.Id] : s.Group.WorkCentres.Select(c => c.Id).ToArray())
                            .ToArray(),
                    }
                    : null,
                OperatorName = (currentPeriod?.StartOperator ?? job.StartOperator)?.DisplayName,
                ChannelName = job.Equipment?.GetDevices(DriverDeviceClass.PCDAntenna)
                    .FirstOrDefault(x => x.Identifier == job.ChannelNumber)?.Name,
            };
        }

        /// <summary>
        /// Shared by the suspend and postpone parts. Every argument may be null, which gives null
        /// texts and IsAdditionalTime false.
        /// </summary>
        private static OperationRunSuspendReasonDto MapReason(OperationRunSuspendReason reason, DorsanexUser changedBy, DateTimeOffset? changedAt, string comment)
        {
            // Unlike the underproduction part built inline in Map, this shape also fills
            // ChangedAtDateTime and IsAdditionalTime.
            return new OperationRunSuspendReasonDto
            {
                Name = reason?.Name,
                Color = reason?.Color,
                ChangedByUserName = changedBy?.DisplayName,
                ChangedAtDateTime = changedAt,
                SuspendComment = comment,
                IsAdditionalTime = reason?.IsAdditionalTime ?? false,
            };
        }

        /// <summary>
        /// What the user has put out on the job's work centre since the start of their open personal
        /// shift there; nothing without an open shift.
        /// </summary>
        private QuantityModel GetCurrentPersonalShiftQuantity(ProductionJob job, UserInfo user)
        {
            // Without a user or without equipment there is no shift lookup, and both cases end in
            // the empty quantity below.
            var openShift = user != null && job.Equipment != null ? personalShiftService.GetOpenUserShift(user.Id, job.Equipment.Id) : null;
            if (openShift == null)
            {
                // A fresh model rather than null, so the Production part always carries a quantity
                // object.
                return new QuantityModel();
            }
            // Counts only this user's outputs stamped at or after the shift start. With a shift
            // from 08:00 and the user's outputs at 07:55 (5 accepted) and 09:10 (3 accepted, 1
            // rejected), only the second counts. The filter is deferred and runs once per Sum.
            var q = job.JobOutputs.Where(c => c.Operator.Id == user.Id && c.Timestamp >= openShift.Start);
            // The example above gives (3, 0, 1). With an open shift but no matching outputs, each
            // sum is zero.
            return new QuantityModel
            (
                q.Sum(c => c.Quantity.Accepted),
                q.Sum(c => c.Quantity.Undefined),
                q.Sum(c => c.Quantity.Rejected)
            );
        }

        /// <summary>
        /// Copies the planned bounds as StartTime and EndTime, where Map reduces them to a
        /// duration. Type-specific parts are added after the common ones.
        /// </summary>
        public ProductionOrMaintenanceJobEditModel MapToEdit(Job job)
        {
            // Links and tags are copied into arrays, so the model holds no enumeration over the
            // entity's collections.
            var res = new ProductionOrMaintenanceJobEditModel
            {
                Id = job.Id,
                Name = job.Name,
                Comment = job.Comment,
                Status = job.Status,
                SecondaryStatus = job.SecondaryStatus,
                EquipmentId = job.Equipment?.Id,
                EquipmentName = job.Equipment?.Name,
                StartTime = job.PlannedStart,
                EndTime = job.PlannedEnd,
                ActualStart = job.ActualStart,
                ActualEnd = job.ActualEnd,
                AdjustedStart = job.AdjustedStart,
                AdjustedEnd = job.AdjustedEnd,
                TechnologyStageId = job.TechnologyStage?.Id,
                TechnologyStageName = job.TechnologyStage?.Name,
                TechnologyVersionId = job.TechnologyStage?.TechnologyVersion?.Id,
                TechnologyVersionName = job.TechnologyStage?.TechnologyVersion?.Name,
                TechnologyId = job.TechnologyStage?.TechnologyVersion?.Technology?.Id,
                TechnologyName = job.TechnologyStage?.TechnologyVersion?.Technology?.Name,
                DocumentLinks = job.DocumentLinks.Select(x => new JobDocumentLinkDto
                {
                    Id = x.Id,
                    Link = x.Link,
                    DocumentType = x.DocumentType,
                }).ToArray(),
                Tags = job.Tags.Select(x => new JobTagDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    Icon = x.Icon,
                    Color = x.Color,
                    Text = x.Text,
                }).ToArray(),
            };
            // A job that is neither ProductionJob nor MaintenanceJob gets only the common fields,
            // with no Production or Maintenance part.
            if (job is ProductionJob productionJob)
            {
                // Copied as stored, unlike the maintenance branch, which fixes the value.
                res.ProductionType = productionJob.ProductionType;
                // SingleOrDefault throws if more than one pool item references this job. If there
                // is none, the pool fields of the production model stay null.
                res.Production = MapToProductionEdit(productionJob, Query.All<JobPoolItem>().SingleOrDefault(c => c.Job.Id == job.Id));
                // Projection uses the component mapper's configuration, so reservation fields
                // follow whatever maps that configuration defines.
                res.ComponentReservations = productionJob.ComponentReservation.ProjectTo<JobComponentReservationDto>(jobComponentMapper.GetMapConfiguration()).ToArray();
            }
            else if (job is MaintenanceJob maintenanceJob)
            {
                // Maintenance jobs have no ProductionType of their own, so the Maintenance value
                // marks them for the edit form.
                res.ProductionType = ProductionType.Maintenance;
                // Reuses the public maintenance edit mapper, so both paths fill the same three
                // fields.
                res.Maintenance = MapToMaintenanceEdit(maintenanceJob);
            }
            // For other job types, ProductionType, Production, Maintenance and
            // ComponentReservations keep their initial values.
            return res;
        }

        /// <summary>
        /// jobPoolItem may be null. All pool-derived fields are then null while the product fields
        /// still map.
        /// </summary>
        private static ProductionJobEditModel MapToProductionEdit(ProductionJob job, JobPoolItem jobPoolItem)
        {
            // ProductVersion is null-checked but its Product is not, so a set version needs a
            // Product here. Without a version, MeasureUnit is null.
            var res =  new ProductionJobEditModel
            {
                Order = job.Name,
                Lot = job.BatchNumber,
                Count = job.PlannedCount,
                ProductVersionId = job.ProductVersion?.Id,
                ProductVersionName = job.ProductVersion?.Name,
                MeasureUnit = job.ProductVersion?.Product.MeasureUnit is { } unit
                    ? new MeasureUnitBaseModel
                    {
                        Name = unit.Name,
                        Symbol = unit.Symbol,
                    }
                    : default,
                JobPoolId = jobPoolItem?.JobPool?.Id,
                JobPoolOrder = jobPoolItem?.Order,
                StartNotEarlierThan = jobPoolItem?.StartNotEarlierThan,
                EndNotLaterThan = jobPoolItem?.EndNotLaterThan,
            };
            // No session access happens here; the pool item was already fetched by the caller.
            return res;
        }

        /// <summary>
        /// Needs no session and reads only the entity. Mode, which the period shape carries, is not
        /// part of this model.
        /// </summary>
        public MaintenanceJobEditModel MapToMaintenanceEdit(MaintenanceJob job)
        {
            // Without a rule version, MaintenanceRuleVersion stays null while Type and Cause are
            // still copied.
            var res = new MaintenanceJobEditModel
            {
                MaintenanceType = job.Type,
                MaintenanceRuleVersion = job.MaintenanceRuleVersion is {} ruleVersion
                    ? new IdNameModel
                    {
                        Id = ruleVersion.Id,
                        Name = ruleVersion.Name,
                    }
                    : default,
                MaintenanceCause = job.Cause,
            };
            // The same instance is assigned to MapToEdit's Maintenance part when called from
            // there.
            return res;
        }

        /// <summary>
        /// Left joins keep every input job even when it is neither a production nor a maintenance
        /// job, or has no pool item. Members reached through a missing row come back as null in the
        /// translated query. That is why the value-type fields are cast to nullable: a non-nullable
        /// target could not hold those nulls.
        /// </summary>
        public IQueryable<JobGridDto> MapToJobGridDto(IQueryable<Job> jobs)
        {
            // These sources are only composed into the expression. Nothing runs until the caller
            // enumerates the result.
            var productionData = Query.All<ProductionJob>();
            // Joined by Id to mark maintenance rows. A match sets IsMaintenance, and no match
            // leaves it false.
            var maintenanceData = Query.All<MaintenanceJob>();
            // Joined on the job reference itself rather than its Id, unlike the two joins above.
            var jobPoolData = Query.All<JobPoolItem>();
            // A maintenance job without a pool item yields IsMaintenance true, ProductionType
            // Maintenance and null counts and pool fields. A job of neither type also gets
            // ProductionType Maintenance, but IsMaintenance false. A job with two pool items
            // yields two rows. ActualCount adds accepted and undefined: 90, 5 and 3 rejected give
            // 95 and 3.
            return jobs
                .LeftJoin(productionData, x => x.Id, x => x.Id, (j, p) => new { j, p })
                .LeftJoin(maintenanceData, x => x.j.Id, x => x.Id, (jp, m) => new { jp.j, jp.p, m })
                .LeftJoin(jobPoolData, left => left.j, right => right.Job, (left, right) => new { left.j, left.p, left.m, jobPoolItem = right })
                .Select(x => new JobGridDto
                {
                    IsMaintenance = x.m != null,
                    Id = x.j.Id,
                    EquipmentId = (long?)x.j.Equipment.Id,
                    Equipment = x.j.Equipment.Name,
                    PlannedStart = x.j.PlannedStart,
                    PlannedEnd = x.j.PlannedEnd,
                    ActualStart = x.j.ActualStart,
                    ActualEnd = x.j.ActualEnd,
                    AdjustedStart = x.j.AdjustedStart,
                    AdjustedEnd = x.j.AdjustedEnd,
                    Status = x.j.Status,
                    SecondaryStatus = x.j.SecondaryStatus,
                    ProductionType = x.p != null ? x.p.ProductionType : ProductionType.Maintenance,
                    Order = x.j.Name,
                    ProductName = x.p.ProductVersion.Product.Name,
                    ProductVersion = x.p.ProductVersion != null ? (long?)x.p.ProductVersion.VersionNumber : null,
                    PlannedCount = (decimal?)x.p.PlannedCount,
                    ActualCount = (decimal?)(x.p.ActualQuantity.Accepted + x.p.ActualQuantity.Undefined),
                    RejectedCount = (decimal?)x.p.ActualQuantity.Rejected,
                    TechnologyVersion = x.j.TechnologyStage.TechnologyVersion.Name,
                    Stage = x.j.TechnologyStage.Name,
                    IsImported = x.j.IsImported,
                    JobPoolId = (long?)x.jobPoolItem.JobPool.Id,
                    JobPoolName = x.jobPoolItem.JobPool.Name,
                    JobPoolOrder = (int?)x.jobPoolItem.Order,
                    StartNotEarlierThan = (DateTimeOffset?)x.jobPoolItem.StartNotEarlierThan,
                    EndNotLaterThan = (DateTimeOffset?)x.jobPoolItem.EndNotLaterThan,
                    MeasureUnit = x.p.ProductVersion.Product.MeasureUnit != null
                        ? new MeasureUnitBaseModel
                        {
                            Name = x.p.ProductVersion.Product.MeasureUnit.Name,
                            Symbol = x.p.ProductVersion.Product.MeasureUnit.Symbol,
                        }
                        : default
                });
        }

        /// <summary>
        /// Order matters here. The two ActualStart checks only cover a job that has not started.
        /// When now equals PlannedStart exactly, neither matches, the lifted comparison against a
        /// null ActualStart is false, and a null ActualEnd yields Held. A started job is Held until
        /// ActualEnd passes, or indefinitely while ActualEnd is null.
        /// </summary>
        private MaintenancePeriodStatus GetStatus(MaintenanceJob maintenance, DateTimeOffset now)
        {
            // Not started and past the plan: planned 08:00 with now 08:05 gives Overdue.
            if (maintenance.ActualStart == null && now > maintenance.PlannedStart)
                return MaintenancePeriodStatus.Overdue;
            // Not started and still ahead of the plan: planned 08:00 with now 07:50 gives Planned.
            if (maintenance.ActualStart == null && now < maintenance.PlannedStart)
                return MaintenancePeriodStatus.Planned;
            // Reached with a null ActualStart only when now equals PlannedStart; the comparison
            // with null is then false.
            if (now < maintenance.ActualStart)
                return MaintenancePeriodStatus.Planned;
            // With ActualStart 10:00, ActualEnd 12:00 and now 11:00 this gives Held; with now
            // 12:30 it falls through to Finished.
            if (now < maintenance.ActualEnd || maintenance.ActualEnd == null)
                return MaintenancePeriodStatus.InProgress;
            // Reached only for a started job whose ActualEnd is set and not after now. ActualEnd
            // 12:00 with now exactly 12:00 gives Done, since the check above is strict.
            return MaintenancePeriodStatus.Done;
        }

        /// <summary>
        /// Status is computed against the local clock at call time, so the same job can map to a
        /// different status on a later call.
        /// </summary>
        public MaintenancePeriodDto MapToMaintenancePeriod(MaintenanceJob maintenanceJob)
        {
            // Unlike the edit shape, this one carries Mode and a display name for Type, along with
            // the document links.
            return new MaintenancePeriodDto
            {
                Id = maintenanceJob.Id,
                EquipmentId = maintenanceJob.Equipment?.Id,
                EquipmentName = maintenanceJob.Equipment?.Name,
                StartTime = maintenanceJob.PlannedStart,
                EndTime = maintenanceJob.PlannedEnd,
                StartTimeActual = maintenanceJob.ActualStart,
                EndTimeActual = maintenanceJob.ActualEnd,
                Type = maintenanceJob.Type,
                Cause = maintenanceJob.Cause,
                Mode = maintenanceJob.Mode,
                Status = GetStatus(maintenanceJob, DateTimeOffset.Now),
                TypeString = maintenanceJob.Type.GetName(),
                Comment = maintenanceJob.Comment,
                DocumentLinks = maintenanceJob.DocumentLinks.Select(x => new JobDocumentLinkDto
                {
                    Id = x.Id,
                    Link = x.Link,
                    DocumentType = x.DocumentType,
                }).ToArray(),
            };
        }

        /// <summary>
        /// Precondition: the job must have started; a null ActualStart throws. For a period still
        /// running, EndTime falls back to the supplied end, while EndTimeActual stays null so
        /// callers can tell it apart.
        /// </summary>
        public StartedMaintenancePeriodDto MapToStartedMaintenancePeriodDto(MaintenanceJob job, DateTimeOffset end)
        {
            // The message names the DTO field StartTimeActual rather than the entity property
            // ActualStart.
            if (job.ActualStart == null)
                throw new ArgumentException("StartTimeActual is null");
            // Equipment is dereferenced without a check, so the job must also have equipment. With
            // ActualStart 10:00, no ActualEnd and end 11:30, EndTime is 11:30 and EndTimeActual is
            // null.
            return new StartedMaintenancePeriodDto
            {
                Id             = job.Id,
                EquipmentId    = job.Equipment.Id,
                EquipmentName  = job.Equipment.Name,
                StartTime      = job.ActualStart.Value,
                EndTime        = job.ActualEnd ?? end,
                EndTimeActual  = job.ActualEnd,
                Type           = job.Type,
                TypeString     = job.Type.GetName(),
                Cause          = job.Cause,
            };
        }

        /// <summary>
        /// Same rules as the maintenance version: a started job is required, and end is used only
        /// while ActualEnd is null.
        /// </summary>
        public StartedInnovationPeriodDto MapToStartedInnovationPeriodDto(ProductionJob job, DateTimeOffset end)
        {
            // Rejects a job that has not started, before any field is read.
            if (job.ActualStart == null)
                throw new ArgumentException("StartTimeActual is null");
            // Carries no Type or Cause. Equipment must be set here too, as in the maintenance
            // version.
            return new StartedInnovationPeriodDto
            {
                Id             = job.Id,
                EquipmentId    = job.Equipment.Id,
                EquipmentName  = job.Equipment.Name,
                StartTime      = job.ActualStart.Value,
                EndTime        = job.ActualEnd ?? end,
                EndTimeActual  = job.ActualEnd,
            };
        }

        /// <summary>
        /// Same rules as the maintenance version: a started job is required, and end is used only
        /// while ActualEnd is null.
        /// </summary>
        public StartedAdjustmentPeriodDto MapToStartedAdjustmentPeriodDto(ProductionJob job, DateTimeOffset end)
        {
            // The same start check as the other started-period mappers, with the same message.
            if (job.ActualStart == null)
                throw new ArgumentException("StartTimeActual is null");
            // Field for field the same as the innovation shape; only the DTO type differs.
            return new StartedAdjustmentPeriodDto
            {
                Id = job.Id,
                EquipmentId = job.Equipment.Id,
                EquipmentName = job.Equipment.Name,
                StartTime = job.ActualStart.Value,
                EndTime = job.ActualEnd ?? end,
                EndTimeActual = job.ActualEnd,
            };
        }

        /// <summary>
        /// Same rules as the maintenance version: a started job is required, and end is used only
        /// while ActualEnd is null.
        /// </summary>
        public StartedProductionPeriodDto MapToStartedProductionPeriodDto(ProductionJob job, DateTimeOffset end)
        {
            // The start check runs first, so an unstarted job fails even if it has no equipment.
            if (job.ActualStart == null)
                throw new ArgumentException("StartTimeActual is null");
            // With ActualEnd 14:00 the supplied end is ignored, and EndTime and EndTimeActual both
            // hold 14:00.
            return new StartedProductionPeriodDto
            {
                Id = job.Id,
                EquipmentId = job.Equipment.Id,
                EquipmentName = job.Equipment.Name,
                StartTime = job.ActualStart.Value,
                EndTime = job.ActualEnd ?? end,
                EndTimeActual = job.ActualEnd,
            };
        }
    }
}
