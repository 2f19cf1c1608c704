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
        private class OperationRunModel
        {
            public long Id { get; set; }
            public DateTimeOffset Start { get; set; }
            public DateTimeOffset? End { get; set; }
            public string StartOperator { get; set; }
            public string EndOperator { get; set; }
            public int? CycleNumber { get; set; }
            public OperationStatus Status { get; set; }
            public long? OvertimeReasonId { get; set; }
            public long TechnologyOperationId { get; set; } 
        }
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
        private readonly DorsanexSettings dorsanexSettings;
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
            var jobRunPeriods = dbContext.Session.Query.All<JobRunperiod>()
                                         .Where(r => r.Job.Id == jobId)
                                         .Select(x => new JobRunperiodModel
                                         {
                                             OperationId = x.OperationRun.NullableOperation.Id,
                                             Id = x.Id,
                                             Start = x.Timestamp,
                                             End = x.EndTimestamp,
                                             Status = x.Status,
                                             StartOperator = x.StartOperator, 
                                             EndOperator = x.EndOperator,
                                             SuspendReasonId = x.SuspendReasons.OrderBy(r=>r.Timestamp).FirstOrDefault().Id
                                         })
                                         .ToArray();
            // Deferred sequence that is evaluated when the reasons query below is built; no period
            // with a reason yields an empty dictionary.
            var suspendReasonIds = jobRunPeriods
                                   .Where(x => x.SuspendReasonId != null)
                                   .Select(x => x.SuspendReasonId.Value);
            var suspendReasons = (await dbContext.Session.Query.All<OperationSuspendReason>()
                                                 .Where(x => suspendReasonIds.Contains(x.Id))
                                                 .Select(r => new
                                                 {
                                                     r.Id,
                                                     Name = localizer[r.NameResource],
                                                     r.Color
                                                 }).ToArrayAsync(cancellationToken))
                                                 .ToDictionary(x => x.Id);

            // job may be null if the Id does not exist; MapToOperationRun reads its planned dates
            // only when the undertime condition holds.
            var job = dbContext.Session.Query.All<ProductionJob>().Where(x => x.Id == jobId)
                               .Select(x => new Job
                               {
                                   Id = x.Id,
                                   Order = x.Name,
                                   PlannedStart = x.PlannedStart,
                                   PlannedEnd = x.PlannedEnd,
                                   PlannedDuration = x.PlannedDuration,
                                   ActualStart = x.ActualStart,
                                   ActualEnd = x.ActualEnd
                               })
                               .FirstOrDefault() as Job;

            var jobOperationRuns = dbContext.Session.Query.All<JobOperationRun>()
                                            .Where(r => r.Job.Id == jobId)
                                            .Select(x => new OperationRunModel
                                                {
                                                    Id = x.Id,
                                                    Start = x.Timestamp,
                                                    End = x.EndTimestamp,
                                                    StartOperator = x.StartOperator,
                                                    EndOperator = x.EndOperator,
                                                    CycleNumber = x.CycleNumber,
                                                    Status = x.Status,
                                                    OvertimeReasonId = x.OvertimeReason.Id,
                                                    TechnologyOperationId = x.Operation.Id
                                                })
                                            .ToArray();

            var techOperationIds = jobOperationRuns.Select(x => x.TechnologyOperationId);
            var techOperations = (await dbContext.Session.Query.All<TechnologyOperation>()
                                                 .Where(x => techOperationIds.Contains(x.Id))
                                                 .Select(x => new
                                                 {
                                                     x.Id,
                                                     Name = localizer[x.NameResource],
                                                     Duration = x.PlannedDuration.ToString(),
                                                     x.OperationType,
                                                     x.OperationCategory,
                                                     x.PlannedDuration
                                                 })
                                                 .ToArrayAsync(cancellationToken))
                                  .ToDictionary(x => x.Id);
            // These are operation Ids, not program Ids; ToDictionary throws if one operation is
            // linked to more than one control program.
            var ncProgramIds = techOperations.Values.Select(x => x.Id);

            var ncPrograms = (await dbContext.Session.Query.All<ControlProgramTechnologyOperation>()
                                             .Where(x => ncProgramIds.Contains(x.TechnologyOperation.Id))
                                             .Select(x => new
                                             {
                                                 OperationId = x.TechnologyOperation.Id,
                                                 ControlProgramName = x.ControlProgram.Name,
                                                 ControlProgramId = x.ControlProgram.Id,
                                                 x.VersionOfControlProgramNumber
                                             })
                                             .ToArrayAsync(cancellationToken))
                             .ToDictionary(x => x.OperationId);

            var overtimeReasonIds = jobOperationRuns.Where(x => x.OvertimeReasonId != null).Select(x => x.OvertimeReasonId.Value);
            var overtimeReasons = (await dbContext.Session.Query.All<OvertimeReason>()
                                                  .Where(x => overtimeReasonIds.Contains(x.Id))
                                                  .Select(r => new
                                                  {
                                                      r.Id,
                                                      Name = localizer[r.NameResource],
                                                      r.Color
                                                  }).ToArrayAsync(cancellationToken))
                                  .ToDictionary(x => x.Id);
            // Periods are grouped by operation Id but looked up below by run Id, so the keys only
            // match when these two Ids coincide.
            var jobRunPeriodsByOperation = jobRunPeriods.GroupBy(p => p.OperationId)
                                                        .ToDictionary(x => x.Key);
            // Captured once so every still-open period in this response is measured to the same
            // instant.
            var now = timeProvider.Now;

            // techOperation is dereferenced without a null check when building the DTO, so each
            // run must reference a loaded operation.
            OperationRunSegment MapToOperationRun(OperationRunModel x)
            {
                var techOperation = techOperations.GetValueOrDefault(x.TechnologyOperationId);
                var ncProgram = ncPrograms.GetValueOrDefault(techOperation.Id);
                var overtimeReason = x.OvertimeReasonId != null ? overtimeReasons.GetValueOrDefault(x.OvertimeReasonId.Value) : null;
                // Production time counts Run periods only; an open period counts up to now.
                // Example: 10:00–10:20 closed plus 10:30 still open at 10:45 gives 35 min.
                var productionDuration = jobRunPeriodsByOperation.ContainsKey(x.Id)
                    ? jobRunPeriodsByOperation[x.Id]
                    .Where(p => p.Status == RunPeriodStatus.Run)
                    .Aggregate(TimeSpan.Zero,
                               (sum, p) => sum +
                                           (p.End == null
                                                ? now - p.Start
                                                : p.End - p.Start).Value)
                    : TimeSpan.Zero;
                // Undertime is checked only for finished runs that ran shorter than a nonzero
                // planned duration; the calculation uses the job's planned span, not the
                // operation's.
                var tooFastDuration =
                    techOperation != null && techOperation.PlannedDuration != TimeSpan.Zero &&
                    productionDuration < techOperation.PlannedDuration && x.End != null
                        ? RunDurationCalculator.GetUndertimeDuration(productionDuration,
                                                                     job.PlannedEnd - job.PlannedStart,
                                                                     OvertimeRule.Create(dorsanexSettings))
                        : TimeSpan.Zero;
                return new OperationRunSegment
                {
                    Id = x.Id,
                    Start = x.Start,
                    End = x.End,
                    StartOperator = x.StartOperator,
                    EndOperator = x.EndOperator,
                    Status = x.Status,
                    TooFast = tooFastDuration != TimeSpan.Zero,
                    TechnologyOperation = new TechnologyOperationDto
                    {
                        Name = techOperation.Name,
                        Duration = techOperation.Duration,
                        OperationType = techOperation.OperationType,
                        OperationCategory = techOperation.OperationCategory,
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
                    RunPeriods = jobRunPeriodsByOperation.ContainsKey(x.Id) ? jobRunPeriodsByOperation[x.Id].Select(p =>
                                                                                                                         {
                                                                                                                             OperationSuspendReasonDto GetSuspendReason(long? suspendReasonId)
                                                                                                                             {
                                                                                                                                 if (suspendReasonId!=null && suspendReasons.ContainsKey(suspendReasonId.Value)){
                                                                                                                                 var suspendReason = suspendReasons[suspendReasonId.Value];
                                                                                                                                 return new OperationSuspendReasonDto{ReasonName= suspendReason.Name, ReasonColor=suspendReason.Color};
                                                                                                                                 }
                                                                                                                                 return null;
                                                                                                                             }

                                                                                                                             return new JobRunPeriodGanttSegment
                                                                                                                                    {
                                                                                                                                        Id = p.Id,
                                                                                                                                        Start = p.Start,
                                                                                                                                        End = p.End,
                                                                                                                                        StartOperator = p.StartOperator,
                                                                                                                                        EndOperator = p.EndOperator,
                                                                                                                                        Status = p.Status,
                                                                                                                                        SuspendReason = GetSuspendReason(p.SuspendReasonId)
                                                                                                                                    };
                                                                                                                         }).ToArray()
                        : Array.Empty<JobRunPeriodGanttSegment>()
                };
            }

            // Runs with no cycle number are shown as top-level segments rather than inside a
            // cycle.
            var activeCycleNumbersByOperations =
                jobOperationRuns.Where(x => !x.CycleNumber.HasValue)
                                .Select(MapToOperationRun);
            var cycles =
                jobOperationRuns.Where(x => x.CycleNumber != null).GroupBy(x => x.CycleNumber.Value)
                                .ToDictionary(x => x.Key)
                                .Select(r =>
                                        {
                                            // First and Last follow the query's return order,
                                            // which is not explicitly sorted, so cycle bounds
                                            // assume runs arrive in time order.
                                            var firstOperation = r.Value.First();
                                            var lastOperation = r.Value.Last();

                                            return new CycleRunSegment
                                                   {
                                                       Id = r.Key,
                                                       Start = firstOperation.Start,
                                                       End = lastOperation.End,
                                                       StartOperator = firstOperation.StartOperator,
                                                       EndOperator = lastOperation.EndOperator,
                                                       CycleNumber = r.Key,
                                                       OperationRuns = r.Value.Select(MapToOperationRun)
                                                                        .ToArray()
                                                   };
                                        });

            // Cycles and loose runs are merged into one list sorted by start time.
            var operations = cycles                             .Cast<IGanttSegment>()
                             .Concat(activeCycleNumbersByOperations)
                             .OrderBy(x => x.Start).ToArray();

            return new JobDetailGanttSegment
                   {
                       Id = jobId,
                       Operations = operations
                   };
        }
    }
}
