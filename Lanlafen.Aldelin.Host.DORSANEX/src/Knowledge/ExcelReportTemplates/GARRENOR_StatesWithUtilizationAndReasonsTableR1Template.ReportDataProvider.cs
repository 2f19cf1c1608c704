/*
 * Builds department state and downtime-reason data for this report template and holds helpers that
 * turn per-equipment durations into a department utilization ratio. The required services are
 * resolved once when the provider is constructed, while GetData resolves its query service on each
 * call. GetDepartmentUtilization divides the utilization-state time, from
 * GetDepartmentUtilizationDuration, by the total time, from GetDepartmentTotalDuration.
 */
#nullable enable
using Microsoft.Extensions.DependencyInjection;

using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs.EquipmentStatesWithReasonsReport;
using Lanlafen.Aldelin.Host.DORSANEX.Services;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates;

public partial class GARRENOR_StatesWithUtilizationAndReasonsTableR1Template
{
    /// <summary>
    /// GetRequiredService throws when a service is not registered, so building this provider fails
    /// at once if any of these dependencies is missing.
    /// </summary>
    private class ReportDataProvider(IServiceProvider services)
    {
        private readonly IDowntimeAutoclassificationSettingsService downtimeAutoclassificationSettingsService = services.GetRequiredService<IDowntimeAutoclassificationSettingsService>();
        private readonly IEquipmentDataService workCenterService = services.GetRequiredService<IEquipmentDataService>();
        private readonly MachineStateDataService machineStateService = services.GetRequiredService<MachineStateDataService>();
        private readonly IScheduleAnalyticService scheduleAnalyticService = services.GetRequiredService<IScheduleAnalyticService>();
        private readonly EquipmentStateHelper equipmentStateHelper = services.GetRequiredService<EquipmentStateHelper>();
        private readonly MaintenanceHelper maintenanceHelper = services.GetRequiredService<MaintenanceHelper>();


        /// <summary>
        /// Pairs an equipment's thin model with the duration result computed for it.
        /// </summary>
        public class EquipmentIntermediateData
        {
            public required EquipmentThinModel Data { get; init; }

            public required EquipmentData EquipmentResult { get; init; }
        }

        /// <summary>
        /// The departments' state and downtime-reason durations of the filter, with the given states counted as
        /// utilization: the query stands as EquipmentStatesWithDowntimeReasonsService.GetData.
        /// </summary>
        public DepartmentData[] GetData(DepartmentEventFilter filter, ExtendedMachineStateType[] statesConsiderInUtilization)
        {
            // The service is resolved anew here rather than kept in a field.
            return services.GetRequiredService<EquipmentStatesWithDowntimeReasonsService>().GetData(filter, statesConsiderInUtilization);
        }

        #region Static methods

        private static TimeSpan GetDepartmentTotalDuration(EquipmentData[] equipmentData)
        {
            return equipmentData.Sum(item => item.TotalDuration);
        }

        private static TimeSpan GetDepartmentUtilizationDuration(EquipmentData[] equipmentData, ExtendedMachineStateType[] statesConsiderInUtilization)
        {
            // For each equipment, adds up the durations of every listed state, so a state listed
            // twice is counted twice.
            return equipmentData.Sum(item => statesConsiderInUtilization.Sum(state => item.StateDurations[state]));
        }

        private static double GetDepartmentUtilization(EquipmentData[] equipmentData, ExtendedMachineStateType[] statesConsiderInUtilization)
        {
            var totalDuration = GetDepartmentTotalDuration(equipmentData);
            // A zero or negative total returns 0.0 instead of dividing by it.
            if (totalDuration <= TimeSpan.Zero)
                return 0.0;

            var utilizationDuration = GetDepartmentUtilizationDuration(equipmentData, statesConsiderInUtilization);
            // The result is a fraction, not a percentage: 6 hours of utilization over 8 hours
            // total gives 0.75.
            return utilizationDuration.TotalMilliseconds / totalDuration.TotalMilliseconds;
        }

        #endregion
    }
}
