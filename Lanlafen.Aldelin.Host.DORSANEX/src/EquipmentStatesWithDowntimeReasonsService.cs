/*
 * Builds, per department, how each available equipment's scheduled time splits into job-type time,
 * machine-state time, downtime-reason time and an Undefined remainder, with utilization shares.
 * GetData keeps a per-equipment schedule that the chosen job-type covers shrink in priority order
 * through Exclude. Then state and reason durations are grouped from whatever schedule is left.
 * Time that no state accounts for becomes Undefined. The static helpers turn state durations into
 * utilization ratios for one equipment or a whole department.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Linq;
using System.Reactive.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs.EquipmentStatesWithReasonsReport;
using ScheduleSegment = Lanlafen.Aldelin.Host.DORSANEX.ScheduleSegment;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public partial class EquipmentStatesWithDowntimeReasonsService
    {
        /// <summary>
        /// Pairs a lightweight equipment model with the report row built for it while results are
        /// assembled.
        /// </summary>
        public class EquipmentIntermediateData
        {
        public required EquipmentThinModel Data { get; init; }

        public required Analitycs.EquipmentStatesWithReasonsReport.EquipmentData EquipmentResult { get; init; }
    }

    private readonly IDowntimeAutoclassificationSettingsService downtimeAutoclassificationSettingsService;
    private readonly IEquipmentDataService workCenterService;
    private readonly MachineStateDataService machineStateService;
    private readonly IScheduleAnalyticService scheduleAnalyticService;
    private readonly MaintenanceHelper maintenanceHelper;
    private readonly EquipmentStateHelper equipmentStateHelper;

    /// <summary>
    /// State and downtime-reason durations of each available equipment of the filter within its scheduled time over the
    /// period (and shifts), grouped by department. The chosen job types (maintenance, innovation, adjustment jobs) cover
    /// their time first, in priority order; the rest goes by the recorded states, and scheduled time no state covers counts
    /// as Undefined.
    /// </summary>
    public virtual DepartmentData[] GetData(
        DepartmentEventFilter filter,
        ExtendedMachineStateType[] statesConsiderInUtilization,
        System.Threading.CancellationToken cancellationToken = default)
    {
        // Checks for cancellation before the equipment query, so a cancelled request does no work.
        cancellationToken.ThrowIfCancellationRequested();
        // Each result starts with every ExtendedMachineStateType set to zero, so the later +=
        // steps and the utilization indexer find every key. ToDictionary keyed by equipment Id
        // throws if the service returns the same Id twice.
        var equipments = workCenterService.GetAvailableEquipments<EquipmentThinModel>(filter.ItemIds?.ToArray(), filter.Departments?.ToArray())
            .Select(x => new EquipmentIntermediateData
            {
                Data = x,
                EquipmentResult = new EquipmentData
                {
                    EquipmentId = x.Id,
                    EquipmentName = x.Name,
                    StateDurations = Enum.GetValues<ExtendedMachineStateType>().ToDictionary(state => state, state => TimeSpan.Zero),
                },
            })
            .ToDictionary(x => x.Data.Id);
        // With no available equipment, the schedule and state queries are skipped.
        if (equipments.Count == 0)
            return [];

        // The period bounds, shifts and optional period type together shape which schedule
        // segments come back.
        var scheduleFilter = scheduleAnalyticService.CreateScheduleFilter(filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil, filter.Shifts, filter.PeriodType?.Id);
        // This dictionary is the shared mutable schedule. Later Exclude calls shrink it, and the
        // Remaining local function re-reads it on every call.
        var scheduleSegments = scheduleAnalyticService.GetScheduleSegments(equipments.Keys.ToArray(), scheduleFilter)
            .ToDictionary(x => x.WorkCenterId, x => new DateTimeSegments(x.ScheduleSegments.Select(y => new DateTimeSegment(y.Start, y.End))));
        // Equipment without schedule segments gets a zero total, so its Undefined remainder and
        // utilization both stay at zero.
        foreach (var item in equipments.Values)
            item.EquipmentResult.TotalDuration = scheduleSegments.TryGetValue(item.Data.Id, out var segments) ? segments.GetTotalDuration() : TimeSpan.Zero;

        (long, DateTimeSegment)[] Remaining() => scheduleSegments.SelectMany(x => x.Value.Select(v => (x.Key, v))).ToArray();

        // Covers run in priority order. Each call to Remaining happens after earlier covers have
        // excluded their segments, so a later cover is only offered time that no earlier cover has
        // claimed.
        foreach (var stateCover in StateCoverTypeHelper.GetPrioritizedStateCoverTypes(filter.ShowJobTypes ?? []))
        {
            cancellationToken.ThrowIfCancellationRequested();
            // Any cover type other than the three listed maps to a null segment set and is skipped
            // below.
            var (jobTypeSegments, state) = stateCover switch
            {
                StateCoverType.Maintenance => (maintenanceHelper.GetMaintenanceSegments(Remaining()), ExtendedMachineStateType.Maintenance),
                StateCoverType.Innovation => (maintenanceHelper.GetProductionSegments(Remaining(), ProductionType.Innovation), ExtendedMachineStateType.Innovation),
                StateCoverType.Adjustment => (maintenanceHelper.GetProductionSegments(Remaining(), ProductionType.Adjustment), ExtendedMachineStateType.Adjustment),
                _ => (null, ExtendedMachineStateType.Undefined),
            };
            // A null segment set adds nothing and excludes nothing for this cover.
            if (jobTypeSegments == null)
                continue;

            foreach (var grouping in jobTypeSegments)
            {
                // Overlapping jobs of one equipment count once.
                equipments[grouping.Key].EquipmentResult.StateDurations[state] += new DateTimeSegments(grouping).GetTotalDuration();
                // Removing the job time from the schedule keeps later covers, and the state
                // grouping, from counting the same time again.
                scheduleSegments[grouping.Key].Exclude(grouping);
            }
        }

        // Last cancellation check before the state and reason grouping.
        cancellationToken.ThrowIfCancellationRequested();
        // Taken once, so states and reasons are both grouped over the same schedule left after all
        // covers.
        var remaining = Remaining();
        // States are matched to ExtendedMachineStateType by enum name. Groups for unknown
        // equipment Ids, or for names with no match, are dropped.
        foreach (var ((workCenterId, type), duration) in equipmentStateHelper.GetGroupedStates2(remaining))
        {
            // States of this version with no counterpart by name (StopingDevice) stay in the Undefined remainder below.
            if (equipments.TryGetValue(workCenterId, out var item) && Enum.TryParse<ExtendedMachineStateType>(type.ToString(), out var state))
                item.EquipmentResult.StateDurations[state] += duration;
        }

        // Reasons are requested for every MachineStateType value. Each equipment's per-type reason
        // dictionary is created on first use.
        foreach (var ((workCenterId, type, reasonId), duration) in equipmentStateHelper.GetGroupedReasons(remaining, Enum.GetValues<MachineStateType>()))
        {
            // Reason groups for equipment outside the result set are ignored.
            if (!equipments.TryGetValue(workCenterId, out var item))
                continue;
            if (!item.EquipmentResult.DowntimeReasons.TryGetValue(type, out var reasons))
                item.EquipmentResult.DowntimeReasons[type] = reasons = new System.Collections.Generic.Dictionary<long, TimeSpan>();
            // Plain assignment, so a repeated equipment, type and reason key keeps only the last
            // duration.
            reasons[reasonId] = duration;
        }

        foreach (var result in equipments.Values.Select(x => x.EquipmentResult))
        {
            // For example, 8 h of schedule with 2 h maintenance and 5 h of states leaves 1 h,
            // which is added to Undefined. If the states sum past the total, the difference is
            // negative and Undefined is left unchanged.
            var unaccounted = result.TotalDuration - result.StateDurations.Values.Sum();
            if (unaccounted > TimeSpan.Zero)
                result.StateDurations[ExtendedMachineStateType.Undefined] += unaccounted;
            // Per-equipment utilization reuses the department formula on a one-element array.
            result.Utilization = GetDepartmentUtilization([result], statesConsiderInUtilization);
        }

        // Departments are grouped by the pair of Id and name, and ordered by name.
        return equipments.Values
            .GroupBy(x => (x.Data.DepartmentId, x.Data.DepartmentName))
            .Select(group =>
            {
                // Equipment within a department is ordered by name.
                var equipmentData = group.Select(x => x.EquipmentResult).OrderBy(x => x.EquipmentName).ToArray();
                return new DepartmentData
                {
                    DepartmentId = group.Key.DepartmentId,
                    DepartmentName = group.Key.DepartmentName,
                    EquipmentData = equipmentData,
                    Utilization = GetDepartmentUtilization(equipmentData, statesConsiderInUtilization),
                };
            })
            .OrderBy(x => x.DepartmentName)
            .ToArray();
    }

    private static TimeSpan GetDepartmentTotalDuration(EquipmentData[] equipmentData)
    {
        // The department total is the sum of its equipment's scheduled durations.
        var totalDurationTimeSpan = equipmentData.Sum(item => item.TotalDuration);
        return totalDurationTimeSpan;
    }

    /// <summary>
    /// A state listed twice in statesConsiderInUtilization is summed twice, and a state missing
    /// from an item's StateDurations makes the indexer throw.
    /// </summary>
    private static TimeSpan GetDepartmentUtilizationDuration(EquipmentData[] equipmentData,
        ExtendedMachineStateType[] statesConsiderInUtilization)
    {
        // Sums the chosen states' durations across all equipment in the department.
        var timeSpan = equipmentData
            .Sum(item => statesConsiderInUtilization
                .Sum(state => item.StateDurations[state]));
        return timeSpan;
    }

    /// <summary>
    /// Department utilization is the share of total equipment time spent in the chosen states, e.g.
    /// 3 h of 4 h gives 0.75.
    /// </summary>
    private static double GetDepartmentUtilization(EquipmentData[] equipmentData, ExtendedMachineStateType[] statesConsiderInUtilization)
    {
        var totalDuration = GetDepartmentTotalDuration(equipmentData);
        // Zero or negative total time, including an empty equipment array, yields 0 so no division
        // by zero occurs.
        if (totalDuration <= TimeSpan.Zero)
        {
            return 0;
        }

        // Computed only after the total is known to be positive.
        var utilizationDurationTimeSpan = GetDepartmentUtilizationDuration(equipmentData, statesConsiderInUtilization);
        // Dividing milliseconds by milliseconds gives a plain fraction, not a percentage.
        return utilizationDurationTimeSpan.TotalMilliseconds / totalDuration.TotalMilliseconds;
    }

        /// <summary>
        /// Stores the dependencies that GetData and its helpers call.
        /// </summary>
        public EquipmentStatesWithDowntimeReasonsService(
            IDowntimeAutoclassificationSettingsService autoclassificationDowntimeSettingsService,
            IEquipmentDataService workCenterService,
            MachineStateDataService machineStateService,
            IScheduleAnalyticService scheduleAnalyticService,
            EquipmentStateHelper equipmentStateHelper,
            MaintenanceHelper maintenanceHelper)
        {
            // The parameter name differs from the field name, so this assignment needs no this.
            // prefix.
            downtimeAutoclassificationSettingsService = autoclassificationDowntimeSettingsService;
            this.workCenterService = workCenterService;
            this.machineStateService = machineStateService;
            this.scheduleAnalyticService = scheduleAnalyticService;
            this.equipmentStateHelper = equipmentStateHelper;
            this.maintenanceHelper = maintenanceHelper;
        }
    }
}
