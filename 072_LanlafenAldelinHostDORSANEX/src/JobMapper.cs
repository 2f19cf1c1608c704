using System;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using AutoMapper.QueryableExtensions;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Builds the edit, grid, period and started-period shapes from stored jobs. MapToEdit and
    /// MapToJobGridDto read through the ambient Query, so they must run inside an active session.
    /// </summary>
    public class JobMapper
    {
        private readonly IJobComponentMapper jobComponentMapper;
        private readonly JobAvailableActionsProvider jobAvailableActionsProvider;

        public JobMapper(IJobComponentMapper jobComponentMapper, JobAvailableActionsProvider jobAvailableActionsProvider)
        {
            this.jobComponentMapper = jobComponentMapper;
            this.jobAvailableActionsProvider = jobAvailableActionsProvider;
        }

        public ProductionOrMaintenanceJobEditModel MapToEdit(Job job)
        {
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
                res.Maintenance = MapToMaintenanceEdit(maintenanceJob);
            }
            return res;
        }

        /// <summary>
        /// jobPoolItem may be null. All pool-derived fields are then null while the product fields
        /// still map.
        /// </summary>
        private static ProductionJobEditModel MapToProductionEdit(ProductionJob job, JobPoolItem jobPoolItem)
        {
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
            return res;
        }

        public MaintenanceJobEditModel MapToMaintenanceEdit(MaintenanceJob job)
        {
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
            return res;
        }

        /// <summary>
        /// Left joins keep every input job even when it is neither a production nor a maintenance
        /// job, or has no pool item. Members reached through a missing row come back as null in the
        /// translated query. That is why the value-type fields are cast to nullable: a non-nullable
        /// target could not hold those nulls.
        /// </summary>
        /// <summary>
        /// The operator terminal's shape of the jobs, with the output the user gave in his open personal
        /// shift. Reads through the ambient Query, so it runs inside the user's session.
        /// </summary>
        public JobDto[] Map(IQueryable<Job> jobs, string userSid)
        {
            var user = Query.All<DorsanexUser>().FirstOrDefault(u => u.SID == userSid);
            return jobs.ToArray().Select(job => Map(job, user)).ToArray();
        }

        private JobDto Map(Job job, DorsanexUser user)
        {
            var production = job as ProductionJob;
            var maintenance = job as MaintenanceJob;
            var documents = job.DocumentLinks.Select(d => d.DocumentType).ToArray();
            // The open run period, if the job is running or suspended now.
            var runPeriod = Query.All<JobRunPeriod>().Where(p => p.Job.Id == job.Id && p.End == null).OrderByDescending(p => p.Start).FirstOrDefault();
            var jobPoolItem = Query.All<JobPoolItem>().FirstOrDefault(x => x.Job.Id == job.Id);
            var operationRun = Query.All<JobOperationRun>().FirstOrDefault(x => x.Job.Id == job.Id && x.EndTime == null);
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
                Suspend = runPeriod?.OperationRunSuspendReason == null ? null : new SuspendDto
                {
                    LastSuspendTime = runPeriod.Start,
                    CurrentSuspendReason = new OperationRunSuspendReasonDto
                    {
                        Name = runPeriod.OperationRunSuspendReason.Name,
                        Color = runPeriod.OperationRunSuspendReason.Color,
                        ChangedByUserName = runPeriod.StartOperator?.DisplayName,
                        ChangedAtDateTime = runPeriod.Start,
                        SuspendComment = runPeriod.OperationRunSuspendComment
                    }
                },
                Postpone = job.PosponeReason == null ? null : new OperationRunSuspendReasonDto
                {
                    Name = job.PosponeReason.Name,
                    Color = job.PosponeReason.Color,
                    ChangedByUserName = job.PostponedBy?.DisplayName,
                    ChangedAtDateTime = job.PostponedAt,
                    SuspendComment = job.PostponeComment
                },
                Underproduction = production?.UnderproductionReason == null ? null : new OperationRunSuspendReasonDto
                {
                    Name = production.UnderproductionReason.Name,
                    Color = production.UnderproductionReason.Color,
                    ChangedByUserName = job.EndOperator?.DisplayName,
                    ChangedAtDateTime = job.ActualEnd,
                    SuspendComment = production.UnderproductionComment
                },
                LastStartTime = runPeriod?.Start,
                LastStartTimeOfJob = job.ActualStart,
                AvailableActions = jobAvailableActionsProvider.GetAvailableActions(job.Status, job.SecondaryStatus, job.TechnologyStage?.Id, operationRun, jobPoolItem?.JobPool),
                Maintenance = maintenance == null ? null : new MaintenanceDto { Type = maintenance.Type, Cause = maintenance.Cause, Mode = maintenance.Mode },
                Production = production == null ? null : new ProductionDto
                {
                    Order = job.Name,
                    PlannedCount = production.PlannedCount,
                    ProductName = production.ProductVersion?.Product?.Name,
                    ProductCode = production.ProductVersion?.Product?.Code,
                    Quantity = new QuantityModel(production.ActualQuantity.Accepted, production.ActualQuantity.Undefined, production.ActualQuantity.Rejected),
                    ProductionType = production.ProductionType,
                    CurrentPersonalShiftQuantity = GetCurrentPersonalShiftQuantity(production, user)
                },
                IsImported = job.IsImported,
                ExternalIdentifier = job.ExternalIdentifier,
                HasDesignDocumentation = documents.Contains(DocumentLinkType.DesignDocumentation),
                HasTechicalDocumentation = documents.Contains(DocumentLinkType.TechnicalDocumentation),
                HasControlProgram = documents.Contains(DocumentLinkType.ControlProgram),
                HasAdjustmentMap = documents.Contains(DocumentLinkType.AdjustmentMap),
                HasMediaFiles = job.MediaFiles.Any(),
                Tags = job.Tags.Select(x => new JobTagDto { Id = x.Id, Name = x.Name, Text = x.Text, Icon = x.Icon, Color = x.Color }).ToArray(),
                CreatedBy = Query.All<DorsanexUser>().Where(u => u.Id == job.CreatedBy).Select(u => u.DisplayName).FirstOrDefault(),
                CreatedOn = job.CreatedOn,
                MachineStatisticsCount = production?.MachineStatisticsCount ?? 0,
                PoolInfo = jobPoolItem == null ? null : new JobPoolInfoDto { Id = jobPoolItem.JobPool.Id, Name = jobPoolItem.JobPool.Name, Order = jobPoolItem.Order,
                    Workcenters = jobPoolItem.JobPool.Structure.ToArray().SelectMany(x => x.Equipment is not null ? [x.Equipment.Id] : x.Group.WorkCentres.Select(c => c.Id).ToArray()).ToArray() },
                OperatorName = runPeriod?.StartOperator?.DisplayName ?? job.StartOperator?.DisplayName,
                ChannelName = job.Equipment?.GetDevices(Lanlafen.DORSANEX.Contracts.DriverDeviceClass.PCDAntenna).FirstOrDefault(x => x.Identifier == job.ChannelNumber)?.Name
            };
        }

        /// <summary>
        /// The user's output on the job since his personal shift on its work center opened; none open, zero.
        /// </summary>
        private static QuantityModel GetCurrentPersonalShiftQuantity(ProductionJob job, DorsanexUser user)
        {
            var openShift = user == null || job.Equipment == null ? null : Query.All<PersonalShift>()
                .Where(x => x.Employee.Id == user.Id && x.Equipment.Id == job.Equipment.Id && x.End == null)
                .OrderByDescending(x => x.Start)
                .FirstOrDefault();
            if (openShift == null)
            {
                return new QuantityModel();
            }
            var outputs = job.JobOutputs.Where(c => c.Operator.Id == user.Id && c.Timestamp >= openShift.Start).ToArray();
            return new QuantityModel(outputs.Sum(c => c.Quantity.Accepted), outputs.Sum(c => c.Quantity.Undefined), outputs.Sum(c => c.Quantity.Rejected));
        }

        public IQueryable<JobGridDto> MapToJobGridDto(IQueryable<Job> jobs)
        {
            var productionData = Query.All<ProductionJob>();
            var maintenanceData = Query.All<MaintenanceJob>();
            var jobPoolData = Query.All<JobPoolItem>();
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
            if (maintenance.ActualStart == null && now > maintenance.PlannedStart)
                return MaintenancePeriodStatus.Overdue;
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
            return MaintenancePeriodStatus.Done;
        }

        public MaintenancePeriodDto MapToMaintenancePeriod(MaintenanceJob maintenanceJob)
        {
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
            if (job.ActualStart == null)
                throw new ArgumentException("StartTimeActual is null");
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
            if (job.ActualStart == null)
                throw new ArgumentException("StartTimeActual is null");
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
            if (job.ActualStart == null)
                throw new ArgumentException("StartTimeActual is null");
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
            if (job.ActualStart == null)
                throw new ArgumentException("StartTimeActual is null");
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
