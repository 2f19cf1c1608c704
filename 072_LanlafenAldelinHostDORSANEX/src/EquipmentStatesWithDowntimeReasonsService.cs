using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Linq;
using System.Reactive.Linq;
using Lanlafen.DORSANEX.Contracts;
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

    private static TimeSpan GetDepartmentTotalDuration(EquipmentData[] equipmentData)
    {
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

        var utilizationDurationTimeSpan = GetDepartmentUtilizationDuration(equipmentData, statesConsiderInUtilization);
        return utilizationDurationTimeSpan.TotalMilliseconds / totalDuration.TotalMilliseconds;
    }

        public EquipmentStatesWithDowntimeReasonsService(
            IDowntimeAutoclassificationSettingsService autoclassificationDowntimeSettingsService,
            IEquipmentDataService workCenterService,
            MachineStateDataService machineStateService,
            IScheduleAnalyticService scheduleAnalyticService,
            EquipmentStateHelper equipmentStateHelper,
            MaintenanceHelper maintenanceHelper)
        {
            downtimeAutoclassificationSettingsService = autoclassificationDowntimeSettingsService;
            this.workCenterService = workCenterService;
            this.machineStateService = machineStateService;
            this.scheduleAnalyticService = scheduleAnalyticService;
            this.equipmentStateHelper = equipmentStateHelper;
            this.maintenanceHelper = maintenanceHelper;
        }
    }
}
