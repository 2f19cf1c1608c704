/*
 * Computes planned and actual durations for jobs, cycle runs, operation runs and run periods.
 * Planned time splits a stage's operations into one-off and per-cycle ones. The per-cycle part is
 * scaled by a cycle count taken from the quantity and the work center's output per cycle. When the
 * schedule setting is on, the result is stretched over the work center's shifts. Actual time is
 * measured between recorded stamps, using the supplied moment, or the injected clock, for anything
 * still open.
 */
using System;
using System.Linq;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Services;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProductionInfoDataService : IProductionInfoDataService
    {
        private readonly IScheduleAnalyticService scheduleAnalyticService;
        private readonly DorsanexSettings dorsanexSettings;
        private readonly IDateTimeOffsetProvider timeProvider;
        private readonly ILocalizationService<LocalizationResources> localizer;

        /// <summary>
        /// Non-cycle operations count once and cycle operations count once per cycle. For example,
        /// 5 min of setup plus 2 min per cycle over 3 cycles gives 11 min.
        /// </summary>
        public TimeSpan GetPlannedDuration(TechnologyStage technologyStage, long cycleCount)
        {
            var cycleOperations = technologyStage.Operations.ToArray().Where(x => x.IsCycleOperation()).ToArray();
            var initOperations = technologyStage.Operations.ToArray().Where(x => !x.IsCycleOperation()).ToArray();

            var cycleOperationsDuration = cycleOperations
                .Aggregate(TimeSpan.Zero, (x, y) => x + y.Duration);
            var initOperationsDuration = initOperations
                .Aggregate(TimeSpan.Zero, (x, y) => x + y.Duration);
            return initOperationsDuration + TimeSpan.FromSeconds(cycleOperationsDuration.TotalSeconds * cycleCount);
        }

        public TimeSpan GetPlannedDuration(Job job, Equipment workCenter)
        {
            // Jobs that are not a ProductionJob get a count of 0. That yields zero cycles, so only
            // the non-cycle operations' time is returned.
            return job.TechnologyStage != null
                ? GetPlannedDuration(
                    job.TechnologyStage,
                    (job as ProductionJob)?.PlannedCount ?? 0,
                    workCenter
                    )
                : TimeSpan.Zero;
        }

        public TimeSpan GetPlannedDuration(TechnologyStage technologyStage, decimal count, Equipment workCenter)
        {
            // The null check must come first because GetCycleQuantity reads the work center's
            // equipment groups.
            if (workCenter == null)
                return TimeSpan.Zero;
            var cycleCount = GetPlannedCycleCount(technologyStage, count, workCenter);
            return GetPlannedDuration(technologyStage, cycleCount);
        }

        /// <summary>
        /// Converts a net working-time need into elapsed time from plannedStart. Segments for all
        /// shift names are fetched over a window padded by 365 days. Non-working segments add their
        /// full length, and working ones consume the remaining need until it fits. Example: a 3 h
        /// need across working 2 h, break 1 h, working 4 h gives 2 + 1 + 1 = 4 h. Running out of
        /// segments first throws a localized business exception.
        /// </summary>
        private TimeSpan CalculateDurationOfWorkingTime(long workCenterId, DateTimeOffset plannedStart, TimeSpan plannedDuration)
        {
            TimeSpan additionHours = TimeSpan.FromDays(365);
            var filter = new ScheduleFilter()
            {
                Period = new Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto.TimePeriod(plannedStart, plannedStart + plannedDuration + additionHours),
                ShiftNameIds = Query.All<ShiftName>().Select(x => x.Id).ToArray(),
                CutByNow = false
            };
            var segments = scheduleAnalyticService.GetScheduleSegments(workCenterId, filter);
            var remainingPlaneDuraion = plannedDuration;
            var workingDuration = TimeSpan.Zero;
            foreach (var segment in segments)
            {
                var segmentDuration = segment.End - segment.Start;
                if (segment.IsWorkingTime)
                {
                    if (remainingPlaneDuraion <= segmentDuration)
                    {
                        workingDuration += remainingPlaneDuraion;
                        return workingDuration;
                    }
                    remainingPlaneDuraion -= segmentDuration;
                }
                workingDuration += segmentDuration;
            }
            if (remainingPlaneDuraion > TimeSpan.Zero)
            {
                throw new InvalidOperationBusinessException(localizer.Translate("unableToCalculateJobDuration"));
            }
            return workingDuration;
        }

        public TimeSpan GetPlannedDurationAt(TechnologyStage technologyStage, decimal count, Equipment workCenter, DateTimeOffset plannedStart)
        {
            if (workCenter == null)
                return TimeSpan.Zero;
            var cycleCount = GetPlannedCycleCount(technologyStage, count, workCenter);
            var plannedDuration = GetPlannedDuration(technologyStage, cycleCount);
            // Without this setting, the result is pure working time and plannedStart is unused.
            if (dorsanexSettings.UseScheduleForCalculateJobDuration.Value)
            {
                plannedDuration = CalculateDurationOfWorkingTime(workCenter.Id, plannedStart, plannedDuration);
            }
            return plannedDuration;
        }

        private int GetPlannedCycleCount(TechnologyStage technologyStage, decimal quantity, Equipment workCenter)
        {
            var cycleQuantity = GetCycleQuantity(technologyStage, workCenter);
            // Rounds up so that a partial batch still costs a full cycle: 25 units at 4 per cycle
            // give 7 cycles.
            var plannedCycleCount = (int)Math.Ceiling(quantity / cycleQuantity);
            return plannedCycleCount;
        }

        /// <summary>
        /// Finds how many products one cycle yields on a work center, returning 1 wherever data is
        /// missing. The stage equipment is the one bound to this exact work center; otherwise it is
        /// the first whose group the work center belongs to. SingleOrDefault throws if several
        /// match exactly. The largest NumberOfProducts among linked program versions wins, and
        /// values of 0 or less become 1, so GetPlannedCycleCount never divides by zero.
        /// </summary>
        public int GetCycleQuantity(TechnologyStage technologyStage, Equipment workCenter)
        {
            var cycleOps = technologyStage.Operations.OfType<NCProgramTechnologyOperation>()
                .ToArray()
                .Where(x => x.IsCycleOperation());
            if (!cycleOps.Any())
                return 1;

            var stageWorkCenter = technologyStage.StageEquipments.SingleOrDefault(x => x.Equipment == workCenter) ??
                                  technologyStage.StageEquipments.FirstOrDefault(x => workCenter.EquipmentGroups.Contains(x.Group));
            if (stageWorkCenter == null)
                return 1;

            var associations = cycleOps.SelectMany(op => op.EquipmentPrograms)
                .Where(x => x.TechnologyStageEquipment == stageWorkCenter);
            if (!associations.Any())
                return 1;

            var programVersions = associations.Where(x => x.VersionOfControlProgram != null).Select(p => p.VersionOfControlProgram);
            if (!programVersions.Any())
                return 1;

            var cycleQuantity = programVersions.Select(v => v.NumberOfProducts).DefaultIfEmpty(1).Max();
            return cycleQuantity > 0
                ? cycleQuantity
                : 1;
        }

        /// <summary>
        /// Returns the planned time of a single cycle only, without the non-cycle operations.
        /// </summary>
        public TimeSpan GetPlannedDuration(JobCycleRun cycleRun)
        {
            return cycleRun.Job.TechnologyStage.Operations.ToArray().Where(x => x.IsCycleOperation()).ToArray()
                .Aggregate(TimeSpan.Zero, (x, y) => x + y.Duration);
        }

        public TimeSpan GetPlannedDuration(JobOperationRun operationRun)
        {
            return operationRun.TechnologyOperation.Duration;
        }

        public TimeSpan GetActualDuration(Job job)
        {
            return GetActualDuration(job, timeProvider.Now);
        }

        public TimeSpan GetActualDuration(JobCycleRun cycleRun)
        {
            return GetActualDuration(cycleRun, timeProvider.Now);
        }

        public TimeSpan GetActualDuration(JobOperationRun operationRun)
        {
            return GetActualDuration(operationRun, timeProvider.Now);
        }

        public TimeSpan GetActualDuration(Job job, DateTimeOffset dateTimeContext)
        {
            // Jobs not yet started report zero. A missing ActualStart is replaced by the context
            // moment.
            if (job.Status == JobStatus.New || job.Status == JobStatus.Scheduled)
            {
                return TimeSpan.Zero;
            }

            var jobStart = job.ActualStart ?? dateTimeContext;
            // In-progress jobs run up to the context moment even if ActualEnd is set. Other states
            // use ActualEnd, or the context moment when it is missing.
            var jobEnd = job.Status == JobStatus.InProgress
                ? dateTimeContext
                : job.ActualEnd ?? dateTimeContext;

            return jobEnd - jobStart;
        }

        public TimeSpan GetActualDuration(JobCycleRun cycleRun, DateTimeOffset dateTimeContext)
        {
            // A Started run is measured to the context moment. Any other run is measured to
            // EndTime, or to the context moment when EndTime is null.
            return cycleRun.Status == OperationStatus.Started
                ? dateTimeContext - cycleRun.StartTime
                : (cycleRun.EndTime ?? dateTimeContext) - cycleRun.StartTime;
        }

        public TimeSpan GetActualDuration(JobOperationRun operationRun, DateTimeOffset dateTimeContext)
        {
            return operationRun.GetTotalRunPeriodsDuration(dateTimeContext);
        }

        public TimeSpan GetActualDuration(JobRunPeriod operationRunPeriod)
        {
            return GetActualDuration(operationRunPeriod, timeProvider.Now);
        }

        public TimeSpan GetActualDuration(JobRunPeriod operationRunPeriod, DateTimeOffset dateTimeContext)
        {
            // An open period (null End) runs up to the context moment.
            return operationRunPeriod.End == null
                ? dateTimeContext - operationRunPeriod.Start
                : (operationRunPeriod.End ?? dateTimeContext) - operationRunPeriod.Start;
        }

        public ProductionInfoDataService(
            IScheduleAnalyticService scheduleAnalyticService,
            DorsanexSettings dorsanexSettings,
            IDateTimeOffsetProvider timeProvider,
            ILocalizationService<LocalizationResources> localizer)
        {
            this.scheduleAnalyticService = scheduleAnalyticService;
            this.dorsanexSettings = dorsanexSettings;
            this.timeProvider = timeProvider;
            this.localizer = localizer;
        }
    }
}
