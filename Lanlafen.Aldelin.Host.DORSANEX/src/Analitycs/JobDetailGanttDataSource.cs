/*
 * Assembles the Gantt detail of one job from several separate queries: the job's run periods, its
 * operation runs in start order, and the suspend reasons, technology operations, NC program
 * versions and overtime reasons those rows point to by Id. Reference rows are turned into
 * dictionaries, so the local mapping functions join them in memory without further queries. Each
 * operation run is mapped with its own periods, its running time and an undertime flag. Runs that
 * belong to a cycle are grouped into cycle segments and the rest stay top-level. The job row
 * supplies the outer bounds and name, and all of the job's periods are also listed at the top
 * level, sorted by start.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
    /// <summary>
    /// Builds the detail timeline of one job: operation runs grouped into cycles, their run and
    /// suspend periods, overtime reasons and undertime flags.
    /// </summary>
    public class JobDetailGanttDataSource
    {
        /// <summary>
        /// Flat projection of one operation run, so the mapping below reads plain values instead of
        /// entity navigations. A null End marks a run that has not finished. CycleRunId and
        /// CycleNumber are null for runs outside any cycle.
        /// </summary>
        private class OperationRunModel
        {
            public long Id { get; set; }
            public DateTimeOffset Start { get; set; }
            public DateTimeOffset? End { get; set; }
            public string StartOperator { get; set; }
            public string EndOperator { get; set; }
            public long? CycleRunId { get; set; }
            public int? CycleNumber { get; set; }
            public OperationStatus Status { get; set; }
            public long? OvertimeReasonId { get; set; }
            public long TechnologyOperationId { get; set; } 
            public TechnologyOperationCategory OperationCategory { get; set; }
        }
        /// <summary>
        /// Flat projection of one run period. OperationId is 0 when the period is not attached to
        /// an operation run, so all such periods share the group keyed 0 in the per-operation
        /// lookup, and they still appear in the job-level period list.
        /// </summary>
        private class JobRunperiodModel
        {
            public long OperationId { get; set; }
            public long Id { get; set; }
            public DateTimeOffset Start { get; set; }
            public DateTimeOffset? End { get; set; }
            public RunPeriodStatus Status { get; set; }
            public string StartOperator { get; set; }
            public string EndOperator { get; set; }
            public long? SuspendReasonId { get; set; }
        }

        private readonly IDatabaseContext dbContext;
        private readonly IJobOperationRunService operationRunService;
        private readonly IJobRunPeriodService runPeriodService;
        private readonly ILocalizationService localizer;
        /// <summary>
        /// Read only to build the overtime rule that decides whether a finished run is flagged as
        /// too fast.
        /// </summary>
        private readonly DorsanexSettings dorsanexSettings;
        /// <summary>
        /// Read once per request, to measure running periods that are still open.
        /// </summary>
        private readonly IDateTimeOffsetProvider timeProvider;

        public JobDetailGanttDataSource(IDatabaseContext dbContext,
                                        IJobOperationRunService operationRunService,
                                        IJobRunPeriodService runPeriodService,
                                        ILocalizationService localizer,
                                        DorsanexSettings dorsanexSettings,
                                        IDateTimeOffsetProvider timeProvider)
        {
            this.dbContext = dbContext;
            this.operationRunService = operationRunService;
            this.runPeriodService = runPeriodService;
            this.localizer = localizer;
            this.dorsanexSettings = dorsanexSettings;
            this.timeProvider = timeProvider;
        }

        /// <summary>
        /// Loads runs, periods and reference data with separate queries, then joins them in memory
        /// through dictionaries keyed by Id.
        /// </summary>
        public async Task<JobDetailGanttSegment> GetJobDetailAsync(long jobId, CancellationToken cancellationToken)
        {
            // Each related name or Id is read behind a null check inside the projection, so a
            // missing operator, run or reason becomes null (or 0 for the run) instead of failing
            // the row. The query has no ordering, so the per-run period lists keep whatever order
            // it returns.
            var jobRunPeriods = dbContext.Session.Query.All<JobRunPeriod>()
                                         .Where(r => r.Job.Id == jobId)
                                         .Select(x => new JobRunperiodModel
                                         {
                                             OperationId = x.JobTechnologyOperationRun != null ? x.JobTechnologyOperationRun.Id : 0,
                                             Id = x.Id,
                                             Start = x.Start,
                                             End = x.End,
                                             Status = x.Status,
                                             StartOperator = x.StartOperator != null ? x.StartOperator.DisplayName : null,
                                             EndOperator = x.EndOperator != null ? x.EndOperator.DisplayName : null,
                                             SuspendReasonId = x.OperationRunSuspendReason != null ? x.OperationRunSuspendReason.Id : null
                                         })
                                         .ToArray();
            // No period with a reason yields an empty dictionary.
            var suspendReasonIds = jobRunPeriods
                                   .Where(x => x.SuspendReasonId != null)
                                   .Select(x => x.SuspendReasonId.Value)
                                   .ToArray();
            // Only the reasons that the loaded periods actually reference are fetched. The
            // dictionary keyed by Id lets GetSuspendReason resolve each period without another
            // query.
            var suspendReasons = (await dbContext.Session.Query.All<OperationRunSuspendReason>()
                                                 .Where(x => suspendReasonIds.Contains(x.Id))
                                                 .Select(r => new
                                                 {
                                                     r.Id,
                                                     r.Name,
                                                     r.Color
                                                 }).ToArrayAsync(cancellationToken))
                                                 .ToDictionary(x => x.Id);

            // job may be null if the Id does not exist; the result reads it null-safely.
            var job = dbContext.Session.Query.All<Job>().FirstOrDefault(x => x.Id == jobId);

            // The ordering by start time matters downstream. GroupBy keeps source order inside
            // each group, so the cycle code can take its bounds from the first and last run, and
            // top-level runs also come out in start order. The category comes from the first
            // matching run subtype, checked in the order written, and falls back to Undefined.
            var jobOperationRuns = dbContext.Session.Query.All<JobOperationRun>()
                                            .Where(r => r.Job.Id == jobId)
                                            .OrderBy(x => x.StartTime)
                                            .Select(x => new OperationRunModel
                                                {
                                                    Id = x.Id,
                                                    Start = x.StartTime,
                                                    End = x.EndTime,
                                                    StartOperator = x.StartOperator != null ? x.StartOperator.DisplayName : null,
                                                    EndOperator = x.EndOperator != null ? x.EndOperator.DisplayName : null,
                                                    CycleRunId = x.CycleRun != null ? x.CycleRun.Id : null,
                                                    CycleNumber = x.CycleRun != null ? x.CycleRun.Order : null,
                                                    Status = x.Status,
                                                    OvertimeReasonId = x.OvertimeReason != null ? x.OvertimeReason.Id : null,
                                                    TechnologyOperationId = x.TechnologyOperation.Id,
                                                    OperationCategory = x is TextJobTechnologyOperationRun ? TechnologyOperationCategory.Text
                                                        : x is DataInputJobTechnologyOperationRun ? TechnologyOperationCategory.DataInput
                                                        : x is NcProgramJobTechnologyOperationRun ? TechnologyOperationCategory.NcProgram
                                                        : x is QualityControlJobTechnologyOperationRun ? TechnologyOperationCategory.QualityControl
                                                        : TechnologyOperationCategory.Undefined
                                                })
                                            .ToArray();

            // Ids repeat when several runs use the same operation. The Contains filter still
            // matches each operation row once, so keying the dictionary by Id cannot collide.
            var techOperationIds = jobOperationRuns.Select(x => x.TechnologyOperationId).ToArray();
            // Duration is kept twice: as text for the DTO, and as a TimeSpan (PlannedDuration) for
            // the production and undertime comparison below.
            var techOperations = (await dbContext.Session.Query.All<TechnologyOperation>()
                                                 .Where(x => techOperationIds.Contains(x.Id))
                                                 .Select(x => new
                                                 {
                                                     x.Id,
                                                     x.Name,
                                                     Duration = x.Duration.ToString(),
                                                     OperationType = x.Type,
                                                     PlannedDuration = x.Duration
                                                 })
                                                 .ToArrayAsync(cancellationToken))
                                  .ToDictionary(x => x.Id);
            // The program versions this job runs, by NC operation; ToDictionary throws if the job
            // links one operation to more than one program version.
            var ncPrograms = (await dbContext.Session.Query.All<NCProgramTechnologyOperationProgramVersionAssociation>()
                                             .Where(x => x.Job.Id == jobId)
                                             .Select(x => new
                                             {
                                                 OperationId = x.Operation.Id,
                                                 ControlProgramName = x.ProgramVersion.ControlProgram.Name,
                                                 ControlProgramId = x.ProgramVersion.ControlProgram.Id,
                                                 VersionOfControlProgramNumber = x.ProgramVersion.VersionNumber
                                             })
                                             .ToArrayAsync(cancellationToken))
                             .ToDictionary(x => x.OperationId);

            // Same pattern as the suspend reasons: collect the referenced Ids, fetch only those
            // rows, and index them by Id.
            var overtimeReasonIds = jobOperationRuns.Where(x => x.OvertimeReasonId != null).Select(x => x.OvertimeReasonId.Value).ToArray();
            var overtimeReasons = (await dbContext.Session.Query.All<ReferenceBookReasonsOfOvertime>()
                                                  .Where(x => overtimeReasonIds.Contains(x.Id))
                                                  .Select(r => new
                                                  {
                                                      r.Id,
                                                      r.Name,
                                                      r.Color
                                                  }).ToArrayAsync(cancellationToken))
                                  .ToDictionary(x => x.Id);
            // Periods are grouped by the operation run they belong to.
            var jobRunPeriodsByOperation = jobRunPeriods.GroupBy(p => p.OperationId)
                                                        .ToDictionary(x => x.Key);
            // Captured once so every still-open period in this response is measured to the same
            // instant.
            var now = timeProvider.Now;

            // Returns null both when the period has no reason and when its Id is not among the
            // loaded reasons, so either case leaves the segment without a reason.
            OperationSuspendReasonDto GetSuspendReason(long? suspendReasonId)
            {
                if (suspendReasonId != null && suspendReasons.ContainsKey(suspendReasonId.Value))
                {
                    var suspendReason = suspendReasons[suspendReasonId.Value];
                    return new OperationSuspendReasonDto { ReasonName = suspendReason.Name, ReasonColor = suspendReason.Color };
                }
                return null;
            }

            // Shared by the per-run period lists and the job-level list, so a period attached to a
            // run is emitted in both places with identical content.
            JobRunPeriodGanttSegment MapToRunPeriod(JobRunperiodModel p) => new JobRunPeriodGanttSegment
            {
                Id = p.Id,
                Start = p.Start,
                End = p.End,
                StartOperator = p.StartOperator,
                EndOperator = p.EndOperator,
                Status = p.Status,
                SuspendReason = GetSuspendReason(p.SuspendReasonId)
            };

            // techOperation is dereferenced without a null check when building the DTO, so each
            // run must reference a loaded operation.
            OperationRunSegment MapToOperationRun(OperationRunModel x)
            {
                // The lookups use GetValueOrDefault, so a missing lookup entry yields null rather
                // than an exception at this point.
                var techOperation = techOperations.GetValueOrDefault(x.TechnologyOperationId);
                // NC program versions are keyed by technology operation Id, which equals the run's
                // TechnologyOperationId, so runs of the same operation share one program entry.
                var ncProgram = ncPrograms.GetValueOrDefault(techOperation.Id);
                // A run without an overtime reason, or whose reason was not loaded, ends with
                // overtimeReason null, and the segment then carries no reason DTO.
                var overtimeReason = x.OvertimeReasonId != null ? overtimeReasons.GetValueOrDefault(x.OvertimeReasonId.Value) : null;
                // Production time counts Running periods only; an open period counts up to now.
                // Example: 10:00–10:20 closed plus 10:30 still open at 10:45 gives 35 min.
                var productionDuration = jobRunPeriodsByOperation.ContainsKey(x.Id)
                    ? jobRunPeriodsByOperation[x.Id]
                    .Where(p => p.Status == RunPeriodStatus.Running)
                    .Aggregate(TimeSpan.Zero,
                               (sum, p) => sum +
                                           (p.End == null
                                                ? now - p.Start
                                                : p.End - p.Start).Value)
                    : TimeSpan.Zero;
                // Undertime is checked only for finished runs that ran shorter than a nonzero
                // planned duration, and is measured against the operation's planned duration.
                var tooFastDuration =
                    techOperation != null && techOperation.PlannedDuration != TimeSpan.Zero &&
                    productionDuration < techOperation.PlannedDuration && x.End != null
                        ? RunDurationCalculator.GetUndertimeDuration(productionDuration,
                                                                     techOperation.PlannedDuration,
                                                                     OvertimeRule.Create(dorsanexSettings))
                        : TimeSpan.Zero;
                // TooFast is set only when the calculator returns a nonzero undertime, so a run
                // shorter than planned stays unflagged if the rule yields zero. Example: a
                // finished run with 20 min of running time against a 30 min plan is passed to the
                // calculator, while an open run, or one whose plan is zero, never is.
                return new OperationRunSegment
                {
                    Id = x.Id,
                    Start = x.Start,
                    End = x.End,
                    CycleRunId = x.CycleRunId,
                    StartOperator = x.StartOperator,
                    EndOperator = x.EndOperator,
                    Status = x.Status,
                    TooFast = tooFastDuration != TimeSpan.Zero,
                    TechnologyOperation = new TechnologyOperationDto
                    {
                        Name = techOperation.Name,
                        Duration = techOperation.Duration,
                        OperationType = techOperation.OperationType,
                        OperationCategory = x.OperationCategory,
                        NcProgram = ncProgram == null
                                        ? null
                                        : new NcProgramTechnologyOperationDto
                                          {
                                              Id = ncProgram.ControlProgramId,
                                              Name = ncProgram.ControlProgramName,
                                              Version = ncProgram.VersionOfControlProgramNumber
                                          }
                    },
                    OvertimeReason = overtimeReason == null ? null : new OvertimeReasonDto
                                                                     {
                                                                         Name = overtimeReason.Name,
                                                                         Color = overtimeReason.Color
                                                                     },
                    ProductionDuration = productionDuration,
                    RunPeriods = jobRunPeriodsByOperation.ContainsKey(x.Id)
                        ? jobRunPeriodsByOperation[x.Id].Select(MapToRunPeriod).ToArray()
                        : Array.Empty<JobRunPeriodGanttSegment>()
                };
            }

            // Runs outside a cycle are shown as top-level segments rather than inside a cycle.
            var operationRuns =
                jobOperationRuns.Where(x => !x.CycleRunId.HasValue)
                                .Select(MapToOperationRun)
                                .ToArray();
            // Runs that have a cycle are grouped by cycle Id, and each group becomes one segment.
            // Its End is null while its last run is still open, and CycleNumber falls back to 0
            // when no number was read. The cycles are then sorted by the start of their first run.
            var cycles =
                jobOperationRuns.Where(x => x.CycleRunId != null).GroupBy(x => x.CycleRunId.Value)
                                .Select(r =>
                                        {
                                            // Runs are loaded in start order, so the first and
                                            // last give the cycle bounds.
                                            var firstOperation = r.First();
                                            // This is the last run in start order, not necessarily
                                            // the last run to end, and its End and EndOperator
                                            // close the cycle.
                                            var lastOperation = r.Last();

                                            return new CycleRunSegment
                                                   {
                                                       Id = r.Key,
                                                       Start = firstOperation.Start,
                                                       End = lastOperation.End,
                                                       StartOperator = firstOperation.StartOperator,
                                                       EndOperator = lastOperation.EndOperator,
                                                       CycleNumber = firstOperation.CycleNumber.GetValueOrDefault(),
                                                       OperationRuns = r.Select(MapToOperationRun)
                                                                        .ToArray()
                                                   };
                                        })
                                .OrderBy(x => x.Start)
                                .ToArray();

            // Start falls back from the actual start to the planned start, and then to
            // default(DateTimeOffset) when the job row is missing. ProductionType takes its
            // default for any job that is not a ProductionJob. Example: a job not yet started,
            // planned for 08:00, reports Start 08:00, and End stays null until ActualEnd is set.
            return new JobDetailGanttSegment
                   {
                       Id = jobId,
                       Start = job?.ActualStart ?? job?.PlannedStart ?? default,
                       End = job?.ActualEnd,
                       JobName = job?.Name,
                       ProductionType = (job as ProductionJob)?.ProductionType ?? default,
                       RunPeriods = jobRunPeriods.OrderBy(x => x.Start).Select(MapToRunPeriod).ToArray(),
                       JobTechnologyRun = new JobTechnologyRun
                       {
                           OperationRuns = operationRuns,
                           CycleRuns = cycles
                       }
                   };
        }
    }
}
