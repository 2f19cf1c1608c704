/*
 * Builds the data behind an equipment's Gantt chart: lists of jobs, cycle runs and operation runs
 * that overlap a time window, plus a detail model for one job or one operation. Each list method
 * filters an ORM query by equipment id and WhichIntersectPeriod, then maps the rows to DTOs,
 * turning related entities into models through commonDataProvider and enums into value-and-name
 * pairs. The caller's `now` stands in for the end of anything still open, so durations and
 * overtime of unfinished items are measured up to that instant. The injected services are shared
 * by all methods, and the class keeps no other state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TechnologyGanttDataSource : ITechnologyGanttDataSource
    {
        /// <summary>
        /// Run periods of a job; the job list and the job details both read them through this
        /// service.
        /// </summary>
        private readonly IJobRunPeriodService runPeriodService;
        private readonly ICommonDataMapper commonDataProvider;
        private readonly IProductionInfoDataService productionInfoDataService;
        /// <summary>
        /// Indexed by technology stage id; only the operation details use it, to place an operation
        /// within a cycle.
        /// </summary>
        private readonly TechnologyStageModelProvider technologyStageModelProvider;
        /// <summary>
        /// Supplies the OvertimeByOperator switch and, through OvertimeRule.Create, the rule used
        /// to compute live overtime.
        /// </summary>
        private readonly DorsanexSettings dorsanexSettings;

        public TechnologyGanttDataSource(IJobRunPeriodService runPeriodService, ICommonDataMapper commonDataProvider, IProductionInfoDataService productionInfoDataService, TechnologyStageModelProvider technologyStageModelProvider, DorsanexSettings dorsanexSettings)
        {
            this.runPeriodService = runPeriodService;
            this.commonDataProvider = commonDataProvider;
            this.productionInfoDataService = productionInfoDataService;
            this.technologyStageModelProvider = technologyStageModelProvider;
            this.dorsanexSettings = dorsanexSettings;
        }

        /// <summary>
        /// Returns one segment per started job on the equipment whose period overlaps [dateFrom,
        /// dateUntil], each with its run periods and status.
        /// </summary>
        public async Task<OrderGanttSegment[]> GetOrdersAsync(long equipmentId, DateTimeOffset dateFrom, DateTimeOffset dateUntil, DateTimeOffset now, CancellationToken cancellationToken)
        {
            // Jobs still New or Scheduled (not started) never appear on the chart.
            var jobs = await Query.All<Job>()
                .Where(x => x.Equipment.Id == equipmentId)
                .Where(x => x.Status != JobStatus.New && x.Status != JobStatus.Scheduled)
                .WhichIntersectPeriod(dateFrom, dateUntil)
                .ToArrayAsync(cancellationToken);
            var result = new List<OrderGanttSegment>();

            foreach (var row in jobs)
            {
                // Mapping is synchronous, so cancellation is only observed here, between rows.
                cancellationToken.ThrowIfCancellationRequested();

                // Start reads ActualStart.Value, so every returned job must have an actual start
                // or Value throws; End stays null for a running job. RunPeriods receives a
                // deferred Select: GetByJob is called now, but each period is mapped only when
                // RunPeriods is enumerated.
                result.Add(new OrderGanttSegment
                {
                    ProductionType = row is ProductionJob production ? production.ProductionType : ProductionType.Undefined,
                    Id = row.Id,
                    Start = row.ActualStart!.Value,
                    End = row.ActualEnd,
                    ReferenceOrder = commonDataProvider.GetObjectModelSafely(row),
                    Status = GetJobStatusEnumModel(row.Status),
                    RunPeriods = runPeriodService.GetByJob(row).Select(x => new JobRunPeriodGanttSegment
                    {
                        Id = x.Id,
                        Start = x.Start,
                        End = x.End,
                        Status = x.Status,
                        StartOperator = x.StartOperator.DisplayName,
                        EndOperator = x.EndOperator.DisplayName,
                        SuspendReason = x.OperationRunSuspendReason != null ? new OperationSuspendReasonDto
                            {
                                ReasonName = x.OperationRunSuspendReason.Name,
                                ReasonColor = x.OperationRunSuspendReason.Color,
                            }
                            : null,
                    }),
                });
            }

            return result.ToArray();
        }

        /// <summary>
        /// Sends both the raw status and its GetName() text, so the client can show a label without
        /// its own table.
        /// </summary>
        private EnumValueModel<JobStatus> GetJobStatusEnumModel(JobStatus enumValue)
        {
            return new EnumValueModel<JobStatus>
            {
                Value = enumValue,
                StringValue = enumValue.GetName(),
            };
        }

        /// <summary>
        /// Returns null when no job has this id.
        /// </summary>
        public async Task<OrderGanttSegmentDetails> GetOrderDetailsAsync(long orderId, DateTimeOffset now, CancellationToken cancellationToken)
        {
            var job = await Query.SingleOrDefaultAsync<Job>(new object[] { orderId }, cancellationToken);
            if (job == null) 
                return null;

            bool hasDurationError;

            // A finished job is flagged from its recorded overtime reasons and is not recomputed.
            if (job.ActualEnd != null)
            {
                hasDurationError = job.OvertimeReasonDurations.Count > 0;
            }
            else if (!dorsanexSettings.OvertimeByOperator.Value)
            {
                hasDurationError = false;
            }
            else
            {
                // Overtime is measured from the job's run periods up to `now` against the planned
                // span; only a strictly positive result sets the flag.
                var overtime = RunDurationCalculator.GetOvertimeDuration(runPeriodService.GetByJob(job), now, job.PlannedEnd - job.PlannedStart, OvertimeRule.Create(dorsanexSettings));
                hasDurationError = overtime > System.TimeSpan.Zero;
            }

            // Only periods in Running status count toward the duration. An open job is measured up
            // to `now`. GetByJob is queried again here, separately from the overtime branch.
            var productionDuration = RunDurationCalculator.GetRunDuration(runPeriodService.GetByJob(job), job.ActualEnd ?? now, RunPeriodStatus.Running);

            // The subtraction binds before ??, so a job missing either planned bound gets a zero
            // planned duration. For example, 08:00 to 10:30 gives 2h30m, and no PlannedEnd gives
            // 00:00.
            var model = new OrderGanttSegmentDetails
            {
                PlannedDuration = job.PlannedEnd - job.PlannedStart ?? TimeSpan.Zero,
                Status = GetJobStatusEnumModel(job.Status),
                HasDurationError = hasDurationError,
                ProductionDuration = productionDuration,
                OvertimeReason = job.OvertimeReasonDurations
                    .Select(x => commonDataProvider.GetObjectModelSafely(x.OvertimeReason))
                    .ToArray(),
            };

            // The null-conditional operators hand null to GetObjectModelSafely when a production
            // job has no product version or stage. TechnologyVersion under the stage is not
            // guarded.
            if (job is ProductionJob prodJob)
                model.ProductionDetails = new ProductionOrderDetails
                {
                    PlannedQuantity = prodJob.PlannedCount,
                    AcceptedQuantity = prodJob.ActualQuantity.Accepted,
                    RejectedQuantity = prodJob.ActualQuantity.Rejected,
                    UnknowQuantity = prodJob.ActualQuantity.Undefined,
                    Product = commonDataProvider.GetObjectModelSafely<ReferenceBookOfProducts>(prodJob.ProductVersion?.Product),
                    ProductVersion = commonDataProvider.GetObjectModelSafely<ProductVersion>(prodJob.ProductVersion),
                    Technology = commonDataProvider.GetObjectModelSafely<Technology>(prodJob.TechnologyStage?.TechnologyVersion.Technology),
                    TechnologyVersion = commonDataProvider.GetObjectModelSafely<TechnologyVersion>(prodJob.TechnologyStage?.TechnologyVersion),
                    TechnologyStage = commonDataProvider.GetObjectModelSafely<TechnologyStage>(prodJob?.TechnologyStage),
                    CompletionApprovedByUser = job.UnfinishedCompletionApprovedByUser?.DisplayName,
                };

            // A job that is neither production nor maintenance keeps both detail properties unset.
            if (job is MaintenanceJob maintenanceJob)
                model.MaintenanceDetails = new MaintenanceOrderDetails
                {
                    Cause = maintenanceJob.Cause,
                    Type = maintenanceJob.Type,
                };

            return model;
        }

        /// <summary>
        /// Returns every cycle run of the equipment overlapping the window, whatever its status,
        /// and flags runs slower than planned.
        /// </summary>
        public async Task<CycleGanttSegment[]> GetCyclesAsync(long equipmentId, DateTimeOffset dateFrom, DateTimeOffset dateUntil, DateTimeOffset now, CancellationToken cancellationToken)
        {
            var cycles = await Query.All<JobCycleRun>()
                .Where(x => x.Job.Equipment.Id == equipmentId)
                .WhichIntersectPeriod(dateFrom, dateUntil)
                .ToArrayAsync(cancellationToken);
            var result = new List<CycleGanttSegment>();

            foreach (var row in cycles)
            {
                cancellationToken.ThrowIfCancellationRequested();

                // An open cycle is timed up to `now`. For example, a start at 10:00 with no end
                // and `now` at 10:45 gives 45 minutes. Against a 30-minute plan, HasDurationError
                // becomes true, while exactly 30 minutes would not.
                var duration = (row.EndTime ?? now) - row.StartTime;
                var plannedDuration = productionInfoDataService.GetPlannedDuration(row);

                result.Add(new CycleGanttSegment
                {
                    ReferenceOrder = commonDataProvider.GetObjectModelSafely(row.Job),
                    Id = row.Id,
                    Start = row.StartTime,
                    End = row.EndTime,
                    PlannedDuration = plannedDuration,
                    HasDurationError = duration > plannedDuration,
                    Status = GetOperationStatusEnumModel(row.Status),
                    Cycle = commonDataProvider.GetObjectModelSafely(row),
                });
            }

            return result.ToArray();
        }

        private EnumValueModel<OperationStatus> GetOperationStatusEnumModel(OperationStatus enumValue)
        {
            return new EnumValueModel<OperationStatus>
            {
                Value = enumValue,
                StringValue = enumValue.GetName(),
            };
        }

        /// <summary>
        /// Works in two stages. The projection that pairs each run with its mapped run periods is
        /// part of the ORM query. After ToArrayAsync, the mapping that calls commonDataProvider and
        /// the enum helpers runs in memory on the fetched array, where RunPeriods is materialized
        /// with ToArray.
        /// </summary>
        public async Task<OperationGanttSegment[]> GetOperationsAsync(long equipmentId, DateTimeOffset dateFrom, DateTimeOffset dateUntil, DateTimeOffset now, CancellationToken cancellationToken)
        {
            return (await Query.All<JobOperationRun>()
                .Where(x => x.Job.Equipment.Id == equipmentId)
                .WhichIntersectPeriod(dateFrom, dateUntil)
                .Select(x => new
                {
                    Run = x,
                    RunPeriods = x.JobRunPeriods.Select(p => new JobRunPeriodGanttSegment
                    {
                        Id = p.Id,
                        Start = p.Start,
                        End = p.End,
                        Status = p.Status,
                        StartOperator = p.StartOperator.DisplayName,
                        EndOperator = p.EndOperator.DisplayName,
                        SuspendReason = p.OperationRunSuspendReason != null ? new OperationSuspendReasonDto
                            {
                                ReasonName = p.OperationRunSuspendReason.Name,
                                ReasonColor = p.OperationRunSuspendReason.Color,
                            }
                            : null,
                    }),
                })
                .ToArrayAsync(cancellationToken))
                .Select(x => new OperationGanttSegment
                {
                    ReferenceOrder = commonDataProvider.GetObjectModelSafely(x.Run.Job),
                    Id = x.Run.Id,
                    Start = x.Run.StartTime,
                    End = x.Run.EndTime,
                    Operation = commonDataProvider.GetObjectModelSafely(x.Run),
                    Type = GetTechnologyOperationTypeEnumModel(x.Run.TechnologyOperation.Type),
                    RunPeriods = x.RunPeriods.ToArray(),
                })
                .ToArray();
        }

        /// <summary>
        /// Gives the operation's technology type with its name, as the job and cycle status helpers
        /// do.
        /// </summary>
        private EnumValueModel<TechnologyOperationType> GetTechnologyOperationTypeEnumModel(TechnologyOperationType enumValue)
        {
            return new EnumValueModel<TechnologyOperationType>
            {
                Value = enumValue,
                StringValue = enumValue.GetName(),
            };
        }

        /// <summary>
        /// Uses a synchronous SingleOrDefault lookup and returns null when no operation has this
        /// id.
        /// </summary>
        public async Task<OperationGanttSegmentDetails> GetOperationDetailsAsync(long operationId, DateTimeOffset now, CancellationToken cancellationToken)
        {
            var operation = Query.SingleOrDefault<JobOperationRun>(operationId);
            if (operation == null)
                return null;

            // The stage model is keyed by the stage of the operation's job, so that job must have
            // a technology stage. The model answers the three cycle-position flags below.
            var stageModel = technologyStageModelProvider[operation.Job.TechnologyStage.Id];
            // Follows the same rule as jobs: a finished operation is flagged by a recorded
            // OvertimeReason. An open one is computed only when OvertimeByOperator is on, since &&
            // skips the calculation otherwise, and its planned time is
            // TechnologyOperation.Duration.
            bool hasDurationError = operation.EndTime.HasValue
                ? operation.OvertimeReason != null
                : (dorsanexSettings.OvertimeByOperator.Value && RunDurationCalculator.GetOvertimeDuration(operation.JobRunPeriods, now, operation.TechnologyOperation.Duration, OvertimeRule.Create(dorsanexSettings)) > System.TimeSpan.Zero);
            // Counts Running periods up to EndTime or, for an open operation, up to `now`.
            var productionDuration = RunDurationCalculator.GetRunDuration(operation.JobRunPeriods, operation.EndTime ?? now, RunPeriodStatus.Running);

            var model = new OperationGanttSegmentDetails
            {
                Status = GetOperationStatusEnumModel(operation.Status),
                OperationType = operation.TechnologyOperation.GetType().Name,
                PlannedDuration = productionInfoDataService.GetPlannedDuration(operation),
                ProductionDuration = productionDuration,
                IsCycle = stageModel.IsCycle(operation.TechnologyOperation.Id),
                IsFirstInCycle = stageModel.IsFirstInCycle(operation.TechnologyOperation.Id),
                IsLastInCycle = stageModel.IsLastInCycle(operation.TechnologyOperation.Id),
                Cycle = commonDataProvider.GetObjectModelSafely(operation.CycleRun),
                HasDurationError = hasDurationError,
                OvertimeReason = commonDataProvider.GetObjectModelSafely(operation.OvertimeReason),
                SpecialData = await GetOperationSpecialDataAsync(operation, now, cancellationToken),
            };

            return model;
        }

        /// <summary>
        /// Returns an anonymous object shaped by the run's kind: key/value pairs for data input,
        /// control program and metatags for NC program runs, and null for any other kind.
        /// </summary>
        private async Task<object> GetOperationSpecialDataAsync(JobOperationRun operation, DateTimeOffset now, CancellationToken cancellationToken)
        {
            if (operation is DataInputJobTechnologyOperationRun dataInput)
            {
                var pairs = new List<Tuple<string, string>>();
                // Keys must be distinct, so two items with the same field name, or two with no
                // name (both become ""), cannot both be kept.
                var data = await dataInput.Items.ToDictionaryAsync(x => x.Field.Name ?? string.Empty, x => x.Value, cancellationToken);
                pairs.AddRange(data.Select(x => Tuple.Create(x.Key, x.Value)));
                return new
                {
                    Data = pairs.Select(x => new { Key = x.Item1, Value = x.Item2}).ToArray(),
                };
            }

            if (operation is NcProgramJobTechnologyOperationRun ncProgramJobTechnologyOperationRun)
            {
                var equipment = ncProgramJobTechnologyOperationRun.Job.Equipment;

                // Picks the latest program download on the equipment's driver whose timestamp lies
                // within the operation's window, bounds inclusive, with `now` ending an open run.
                var downloadProgramRecord = await Query.All<DownloadProgramRecord>()
                    .Where(e => e.Timestamp >= operation.StartTime && e.Timestamp <= (operation.EndTime ?? now) && e.DriverIdentifier == equipment.DriverIdentifier)
                    .OrderByDescending(x => x.Timestamp)
                    .FirstOrDefaultAsync(cancellationToken);

                // Starts as an empty array, so ControlProgramMetatags is never null when no
                // download record is found.
                MetatagModel[] metatags = new MetatagModel[] { };

                if (downloadProgramRecord != null)
                {
                    metatags = await Query.All<ProgramMetatagRecord>()
                        .Where(x => x.Record.Id == downloadProgramRecord.Id && x.Behaviour == 0)
                        .Select(x => new MetatagModel
                        {
                            Code = x.Code,
                            Value = x.Value,
                        })
                        .ToArrayAsync(cancellationToken);
                }

                // The cast assumes an NC program run always carries an
                // NCProgramTechnologyOperation; any other type throws InvalidCastException.
                var ncProgramTechnologyOperation = (NCProgramTechnologyOperation)ncProgramJobTechnologyOperationRun.TechnologyOperation;

                // An association for this exact equipment wins. Failing that, the first
                // association whose stage group is one of the equipment's groups is used.
                var ncProgramEquipmentTechnologyOperationAssociation = ncProgramTechnologyOperation.EquipmentPrograms
                        .FirstOrDefault(x => x.TechnologyStageEquipment.Equipment == equipment)
                    ?? ncProgramTechnologyOperation.EquipmentPrograms
                        .FirstOrDefault(x => equipment.EquipmentGroups.Contains(x.TechnologyStageEquipment.Group));

                // Without an association the method falls through to null, and any metatags found
                // are dropped.
                if (ncProgramEquipmentTechnologyOperationAssociation != null)
                {
                    return new
                    {
                        ControlProgram = ncProgramEquipmentTechnologyOperationAssociation.VersionOfControlProgram != null
                            ? commonDataProvider.GetObjectModelSafely(ncProgramEquipmentTechnologyOperationAssociation.VersionOfControlProgram)
                            : null,
                        ControlProgramMetatags = metatags,
                    };
                }
            }

            return null;
        }
    }
}
