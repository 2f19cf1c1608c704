/*
 * Builds plan-versus-actual rows for production jobs whose planned span overlaps a period on
 * equipment that the caller may use. The public method first narrows the requested ids to
 * available equipment. It then lets the schedule service turn shift-based period types into
 * concrete bounds. Next it loads the overlapping jobs, their run periods and the users in separate
 * queries. Finally it projects each job in planned-start order. Private nested classes model time
 * intervals and per-reason durations.
 */
using AutoMapper;
using DORSANEX.Core;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.RealtimeContext;
using Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;
using Lanlafen.Aldelin.Host.Security;
using System.Linq.Expressions;
using Lanlafen.DORSANEX.Host.Contracts.Data;
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class PlanActualAnalyzeDataService
{
    private const string periodContextName = "periodContext";
    private readonly IJobRunPeriodService runPeriodService;
    private readonly IDateTimeOffsetProvider timeProvider;
    private readonly IProductionInfoDataService productionInfoDataService;
    private readonly IUserStore userStore;
    private readonly IDatabaseContext dbContext;
    private readonly IScheduleAnalyticService scheduleAnalyticService;
    /// <summary>
    /// Receives the constructor's equipmentDataService; here it only filters the requested ids down
    /// to available equipment.
    /// </summary>
    private readonly IEquipmentDataService workCenterDataService;

    public PlanActualAnalyzeDataService(IScheduleAnalyticService scheduleAnalyticService, IEquipmentDataService equipmentDataService,
        IJobRunPeriodService runPeriodService, IDateTimeOffsetProvider timeProvider, IProductionInfoDataService productionInfoDataService, IUserStore userStore, IDatabaseContext dbContext)
    {
        this.scheduleAnalyticService = scheduleAnalyticService;
        this.workCenterDataService = equipmentDataService;
        this.runPeriodService = runPeriodService;
        this.timeProvider = timeProvider;
        this.productionInfoDataService = productionInfoDataService;
        this.userStore = userStore;
        this.dbContext = dbContext;
    }

    /// <summary>
    /// Plan and actual of the production jobs planned on the available equipment within the period: planned span and
    /// quantity against the actual span, the run time on the equipment and the released quantity.
    /// </summary>
    public IReadOnlyList<PlanActualData> GetPlanAndActualData(long[] equipmentIds, DateTimeOffset from, DateTimeOffset until, ShiftsFilter shifts, FilterPeriod periodType)
    {
        // With no available equipment the method returns an empty list before resolving the period
        // or querying jobs.
        var availableIds = workCenterDataService.GetAvailableEquipments<EquipmentIdent>(equipmentIds).Select(e => e.Id).ToArray();
        if (availableIds.Length == 0)
            return Array.Empty<PlanActualData>();
        // A shift period type (current, previous, selected shift) takes the shift's bounds from the schedule.
        var period = new EventLogBaseFilter { ItemIds = availableIds.ToList(), DateTimeOffsetFrom = from, DateTimeOffsetUntil = until, PeriodType = periodType, Shifts = shifts ?? ShiftsFilter.Empty };
        // ConvertSelf updates the filter in place, so from and until are read back from it; the
        // job query below then uses the resolved bounds, not the raw arguments.
        period.ConvertSelf(scheduleAnalyticService);
        from = period.DateTimeOffsetFrom;
        until = period.DateTimeOffsetUntil;

        // The overlap test is strict. With from at 08:00, a job planned 06:00–08:00 is excluded,
        // while one planned 06:00–08:01 is included.
        var jobs = dbContext.Session.Query.All<ProductionJob>()
            .Where(j => j.Equipment != null && availableIds.Contains(j.Equipment.Id))
            .Where(j => j.PlannedStart != null && j.PlannedEnd != null)
            .Where(j => j.PlannedStart < until && j.PlannedEnd > from)
            .ToArray();
        var jobIds = jobs.Select(j => j.Id).ToArray();
        // Now is captured once, so every still-open run period is measured to the same instant.
        var now = timeProvider.Now;
        // Run periods are materialized and then grouped in memory, with durations summed as ticks.
        // Jobs without periods are absent from the dictionary, and GetValueOrDefault later gives
        // them TimeSpan.Zero.
        var runTimes = dbContext.Session.Query.All<JobRunPeriod>()
            .Where(p => jobIds.Contains(p.Job.Id))
            .ToArray()
            .GroupBy(p => p.Job.Id)
            .ToDictionary(g => g.Key, g => new TimeSpan(g.Sum(p => p.GetDuration(now).Ticks)));
        // Users are keyed by id, so a creator not in this set resolves to the default value
        // through GetValueOrDefault.
        var users = userStore.GetUsersQuery<User>(true).ToDictionary(u => u.Id, u => new StaffData(u));

        return jobs.OrderBy(j => j.PlannedStart).Select(job =>
        {
            var plannedStart = job.PlannedStart.Value;
            // The actual start falls back to the planned start only so that JobData can be built.
            // The next step clears ActualPeriod for jobs that never started, so the fallback is
            // not reported as actual.
            var jobInfo = new JobData(job.Id, job.ProductionType, job.Equipment.Name, job.Equipment.InventoryNumber, job.Name, job.BatchNumber, job.Status,
                users.GetValueOrDefault(job.CreatedBy), job.CreatedOn, plannedStart, job.PlannedEnd.Value, job.ActualStart ?? plannedStart, job.ActualEnd);
            if (job.ActualStart == null)
                jobInfo.ActualPeriod = null;
            // A missing actual quantity counts as zero accepted, undefined and rejected.
            var actualQuantity = job.ActualQuantity == null
                ? new Quantity(0m, 0m, 0m)
                : new Quantity(job.ActualQuantity.Accepted, job.ActualQuantity.Undefined, job.ActualQuantity.Rejected);
            var actualTime = runTimes.GetValueOrDefault(job.Id);
            var released = actualQuantity.Accepted + actualQuantity.Rejected + actualQuantity.Undefined;
            // StartDelay counts only lateness: an early start or a null ActualStart gives zero.
            // AvgActualTime divides run time by the released count; for example, 2 hours over 4
            // pieces gives 30 minutes. A zero count gives zero instead of dividing.
            return new PlanActualData
            {
                EquipmentId = job.Equipment.Id,
                JobInfo = jobInfo,
                ScheduledPeriod = jobInfo.ScheduledPeriod,
                ActualPeriod = jobInfo.ActualPeriod,
                ScheduledQuantity = job.PlannedCount,
                StartDelay = job.ActualStart > plannedStart ? job.ActualStart.Value - plannedStart : TimeSpan.Zero,
                StatisticData = new TimeStatisticData
                {
                    TotalNormTime = productionInfoDataService.GetPlannedDuration(job, job.Equipment),
                    TotalActualTime = actualTime,
                    AvgActualTime = released > 0 ? actualTime / (double)released : TimeSpan.Zero
                },
                ProductionInfo = new ProductionData
                {
                    ProductCode = job.ProductVersion?.Product?.Code,
                    ProductName = job.ProductVersion?.Product?.Name,
                    ActualQuantity = actualQuantity,
                    Details = Array.Empty<ProductionDataItem>()
                }
            };
        }).ToArray();
    }

    /// <summary>
    /// Duration is End minus Start and is negative when End precedes Start.
    /// </summary>
    private class Interval
    {
        public DateTimeOffset Start { get; set; }

        public DateTimeOffset End { get; set; }

        public TimeSpan Duration => End - Start;

        public Interval() { }

        public Interval(DateTimeOffset start, DateTimeOffset end)
        {
            Start = start;
            End = end;
        }
    }

    /// <summary>
    /// Adds the id of the reason attached to the interval.
    /// </summary>
    private class ReasonInterval : Interval
    {
        public long ReasonId { get; set; }
    }

    /// <summary>
    /// Groups intervals under one job, operation, operator and reason. Intervals is required, so
    /// every object initializer must set it.
    /// </summary>
    private class InternalReasonData
    {
        public long JobId { get; set; }

        public long TechnologyOperationId { get; set; }

        public long OperatorId { get; set; }

        public long ReasonId { get; set; }

        public required Interval[] Intervals { get; set; }
    }

    /// <summary>
    /// Reason is required; IsAdditionalTime flags the duration as additional time.
    /// </summary>
    private class ReasonDuration
    {
        public bool IsAdditionalTime
        {
            get;
            set; 
        }

        public required string Reason { get; set; }

        public TimeSpan Duration { get; set; }
    }

}
