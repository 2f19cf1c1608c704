/*
 * Builds machine-state durations in seconds for a bar chart, either per piece of equipment
 * (GetData) or per local calendar day summed over all equipment (GetDataPerDay). Both methods turn
 * each work center's schedule segments for the filter's period and shifts into DateTimeSegments.
 * They let the maintenance, innovation and adjustment job types claim their segments in
 * prioritized order, then group machine states over the remaining schedule. Scheduled time not
 * covered by any state goes into the Unknown slot. Each Data array has one slot per indexed
 * machine state followed by extra zero slots: three per equipment and two per day.
 */
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class StatesBarChartAnalytics
{
    private readonly IScheduleAnalyticService scheduleAnalyticService;
    private readonly MachineStateDataService machineStateService;
    private readonly IEquipmentDataService workCenterService;
    private readonly MaintenanceHelper maintenanceHelper;
    private readonly EquipmentStateHelper workCenterStateHelper;
    private readonly IDateTimeOffsetProvider timeService;

    public StatesBarChartAnalytics(IScheduleAnalyticService scheduleAnalyticService, MachineStateDataService machineStateService, IEquipmentDataService workCenterService, MaintenanceHelper maintenanceHelper, EquipmentStateHelper workCenterStateHelper, IDateTimeOffsetProvider timeService)
    {
        this.scheduleAnalyticService = scheduleAnalyticService;
        this.machineStateService = machineStateService;
        this.workCenterService = workCenterService;
        this.maintenanceHelper = maintenanceHelper;
        this.workCenterStateHelper = workCenterStateHelper;
        this.timeService = timeService;
    }

    public IEnumerable<StateBarChartData> GetData(EventLogBaseFilter filter, CancellationToken cancellationToken = default)
    {
        _ = timeService.Now;
        cancellationToken.ThrowIfCancellationRequested();

        // The filter's item ids and, for a DepartmentEventFilter, its departments limit which
        // equipment is returned; a missing list is passed on as null.
        var availableEquipments = workCenterService.GetAvailableEquipments<EquipmentThinModel>(filter.ItemIds?.ToArray(), (filter as DepartmentEventFilter)?.Departments?.ToArray()).ToArray();

        var equipmentIds = availableEquipments.Select(wc => wc.Id).ToArray();

        // With no available equipment, the schedule and state queries are skipped entirely.
        if (!equipmentIds.Any())
            return Array.Empty<StateBarChartData>();

        // Example: with N indexed machine states, each equipment starts with N+3 zeros. State
        // durations land at each state's Index, and job-type durations land at their own slots.
        var result = availableEquipments
            .ToDictionary(
                x => x.Id,
                x => new StateBarChartData
                {
                    Id = x.Id,
                    EquipmentName = x.Name,
                    Data = machineStateService.GetIndexed().Select(v => 0.0)
                        .Concat(new double[3])
                        .ToArray()
                });
        
        cancellationToken.ThrowIfCancellationRequested();
        var scheduleFilter = scheduleAnalyticService.CreateScheduleFilter(filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil, filter.Shifts, filter.PeriodType?.Id);
        var scheduleSegments = scheduleAnalyticService.GetScheduleSegments(equipmentIds, scheduleFilter);
        var workCentersTotalScheduleSegments = scheduleSegments.ToDictionary(
            x => x.WorkCenterId,
            x => new DateTimeSegments(x.ScheduleSegments.Select(y => new DateTimeSegment(y.Start, y.End))));

        // total is a deferred query, so each helper call and the ToArray further down enumerate
        // the dictionary's segments as they are at that call, after any Exclude done for an
        // earlier job type.
        var total = workCentersTotalScheduleSegments
            .SelectMany(x => x.Value.Select(v => (x.Key, v)));

        if (filter.ShowJobTypes != null)
        {
            // The types are processed in priority order, and each type's segments are excluded
            // from the schedule before the next type and the state grouping read total.
            var priorityTypes = StateCoverTypeHelper.GetPrioritizedStateCoverTypes(filter.ShowJobTypes);
            foreach (var stateCover in priorityTypes)
            {
                cancellationToken.ThrowIfCancellationRequested();
                ILookup<long, DateTimeSegment> jobTypeSegments;
                int stateIndex = 0;
				switch (stateCover)
                {
                    case StateCoverType.Maintenance:
                        jobTypeSegments = maintenanceHelper.GetMaintenanceSegments(total);
                        // Maintenance and innovation seconds go to the fixed slots 6 and 7, while
                        // adjustment time is counted in the Warmup state's slot.
                        stateIndex = 6;
						break;
                    case StateCoverType.Innovation:
                        jobTypeSegments = maintenanceHelper.GetProductionSegments(total, ProductionType.Innovation);
                        stateIndex = 7;
                        break;
                    case StateCoverType.Adjustment:
                        jobTypeSegments = maintenanceHelper.GetProductionSegments(total, ProductionType.Adjustment);
                        stateIndex = machineStateService.GetIndex(MachineStateType.Warmup);
                        break;
                    default:
                        // Any other cover type contributes nothing and excludes no time.
                        continue;
                }

                foreach (var kv in workCentersTotalScheduleSegments)
                {
                    // Indexing an ILookup with a key it lacks yields an empty sequence, so work
                    // centers without this job type are excluded nothing.
                    kv.Value.Exclude(jobTypeSegments[kv.Key]);
                }
                foreach (var grouping in jobTypeSegments)
                {
                    // This assigns rather than adds: it sets the job type's total for the
                    // equipment, and the state sums below are then added onto the array.
                    result[grouping.Key].Data[stateIndex] = grouping.Sum(x => x.Duration).TotalSeconds;
                }
            }
        }

        cancellationToken.ThrowIfCancellationRequested();
        // States are read back by (work center, state type), and each entry's durations are
        // summed; only the schedule left after job-type exclusions is passed in.
        var groupedStates = workCenterStateHelper.GetGroupedStates(total.ToArray());
        foreach (var workCenterId in equipmentIds)
        {
            var dataOnStates = result[workCenterId].Data;

            foreach (var tuple in machineStateService.GetIndexed())
            {
                dataOnStates[tuple.Index] += groupedStates[(workCenterId, tuple.MachineState.Type)].Sum().TotalSeconds;
            }

            // Unknown time is the union of the remaining schedule minus the state totals. Example:
            // 28800 s scheduled and 27000 s in states adds 1800 s, while any difference below 0.1
            // s, including a negative one, adds nothing.
            var elseSum = workCentersTotalScheduleSegments[workCenterId].GetUnionRanges().Sum(x => x.Duration).TotalSeconds - machineStateService.GetIndexed().Sum(t => groupedStates[(workCenterId, t.MachineState.Type)].Sum().TotalSeconds);
			dataOnStates[machineStateService.GetIndex(MachineStateType.Unknown)] += elseSum < 0.1 ? 0 : elseSum;
        }

        // Equipment is returned sorted by name.
        return result.Values.OrderBy(x => x.EquipmentName);
    }

    public IEnumerable<EquipmentsStatePerDayData> GetDataPerDay(EventLogBaseFilter filter, CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();

        var result = new List<EquipmentsStatePerDayData>();

        var equipmentIds = workCenterService.GetAvailableEquipments<EquipmentThinModel>(filter.ItemIds?.ToArray(), (filter as DepartmentEventFilter)?.Departments?.ToArray())
            .Select(wc => wc.Id).ToArray();

        cancellationToken.ThrowIfCancellationRequested();
        // Buckets start at local midnight of the from date and run while before the until date's
        // EndOfDay. Example: from day D 10:00 until D+1 08:00 gives D 00:00 to D+1 00:00, then D+1
        // 00:00 to D+1's EndOfDay, because the last bucket is capped there.
        for (var minTime = filter.DateTimeFrom.ToLocalTime().StartOfDay(); minTime < filter.DateTimeUntil.ToLocalTime().EndOfDay(); minTime = minTime.AddDays(1))
        {
            var maxTime = minTime.AddDays(1) >= filter.DateTimeUntil.ToLocalTime().EndOfDay() ? filter.DateTimeUntil.ToLocalTime().EndOfDay() : minTime.AddDays(1);

            result.Add(new EquipmentsStatePerDayData
            {
                DateTimeFrom = minTime,
                DateTimeUntil = maxTime,
                Data = machineStateService.GetIndexed().Select(v => 0.0)
                    .Concat(new double[2])
                    .ToArray()
            });
        }

        foreach (var equipmentsStatePerDayData in result)
        {
            var minTime = equipmentsStatePerDayData.DateTimeFrom;
            var maxTime = equipmentsStatePerDayData.DateTimeUntil;
            var scheduleFilter = scheduleAnalyticService.CreateScheduleFilter(minTime, maxTime, filter.Shifts, filter.PeriodType?.Id);
            var scheduleSegments = scheduleAnalyticService.GetScheduleSegments(equipmentIds, scheduleFilter);
            var workCentersTotalScheduleSegments = scheduleSegments.ToDictionary(
                x => x.WorkCenterId,
                x => x.ScheduleSegments);

            // Days with no schedule segment on any work center keep their all-zero array.
            if (workCentersTotalScheduleSegments.SelectMany(x => x.Value).Any())
            {
                var segments = workCentersTotalScheduleSegments.ToDictionary(
                    x => x.Key,
                    x => new DateTimeSegments(x.Value.Select(y => new DateTimeSegment(y.Start, y.End))));

                var total = segments.SelectMany(x => x.Value.Select(v => (x.Key, v)));

                if (filter.ShowJobTypes != null)
                {
                    var priorityTypes = StateCoverTypeHelper.GetPrioritizedStateCoverTypes(filter.ShowJobTypes);
                    foreach (var stateCover in priorityTypes)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        ILookup<long, DateTimeSegment> jobTypeSegments;
                        int stateIndex = 0;
                        switch (stateCover)
                        {
                            case StateCoverType.Maintenance:
                                jobTypeSegments = maintenanceHelper.GetMaintenanceSegments(total);
                                stateIndex = 6;
                                break;
                            case StateCoverType.Innovation:
                                jobTypeSegments = maintenanceHelper.GetProductionSegments(total, ProductionType.Innovation);
                                stateIndex = 7;
                                break;
                            case StateCoverType.Adjustment:
                                jobTypeSegments = maintenanceHelper.GetProductionSegments(total, ProductionType.Adjustment);
                                stateIndex = machineStateService.GetIndex(MachineStateType.Warmup);
                                break;
                            default:
                                continue;
                        }

                        foreach (var kv in segments)
                        {
                            kv.Value.Exclude(jobTypeSegments[kv.Key]);
                        }
                        foreach (var grouping in jobTypeSegments)
                        {
                            // This adds rather than assigns, because each grouping covers one work
                            // center and the day's array collects all of them.
                            equipmentsStatePerDayData.Data[stateIndex] += grouping.Sum(x => x.Duration).TotalSeconds;
                        }
                    }
                }

                cancellationToken.ThrowIfCancellationRequested();
                var groupedStates = workCenterStateHelper.GetGroupedStates(total.ToArray(), cancellationToken);
                foreach (var workCenterId in equipmentIds)
                {
                    // A fresh array per work center keeps its Unknown remainder separate.
                    // dataOnStates.Sum() below counts only state slots, since the two extra slots
                    // are still zero; this array has the same N+2 length as the day array it is
                    // added into.
                    var dataOnStates = machineStateService.GetIndexed().Select(v => 0.0)
                        .Concat(new double[2]).ToArray();

                    foreach (var tuple in machineStateService.GetIndexed())
                    {
                        dataOnStates[tuple.Index] = groupedStates[(workCenterId, tuple.MachineState.Type)].Sum().TotalSeconds;
                    }

                    var elseSum = segments[workCenterId].GetUnionRanges().Sum(x => x.Duration).TotalSeconds - dataOnStates.Sum();
                    dataOnStates[machineStateService.GetIndex(MachineStateType.Unknown)] = elseSum < 0.1 ? 0 : elseSum;

                    for (var i = 0; i < equipmentsStatePerDayData.Data.Length; i++)
                    {
                        equipmentsStatePerDayData.Data[i] += dataOnStates[i];
                    }
                }
            }
        }

        return result;
    }
}

/// <summary>
/// One day bucket holds its local start and end and the per-slot seconds summed over all equipment.
/// </summary>
public class EquipmentsStatePerDayData
{
    public DateTimeOffset DateTimeFrom;
    public DateTimeOffset DateTimeUntil;
    public double[] Data { get; set; }
}

/// <summary>
/// One equipment's bar holds its id, its name and the seconds per state or job-type slot.
/// </summary>
public class StateBarChartData
{
    public long Id { get; set; }
    public string EquipmentName { get; set; }
    public double[] Data { get; set; }

}
