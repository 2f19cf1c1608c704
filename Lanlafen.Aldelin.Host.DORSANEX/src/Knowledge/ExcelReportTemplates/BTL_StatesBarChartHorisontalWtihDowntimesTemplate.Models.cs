/*
 * Nested models for an Excel report that draws machine states as a horizontal bar chart alongside
 * downtime reasons. The row model holds one equipment and job pairing with durations already
 * formatted as text. ReportedState ties each machine state type to localization keys. From these
 * it builds the raw-seconds column name, an Excel formula that formats that column's value in the
 * same table row, and a bar label string. The first and last entries of the AllStates array set
 * the bounds of the raw data column range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates;
public partial class BTL_StatesBarChartHorisontalWtihDowntimesTemplate : BaseExcelReportGenerator
{
    private class GARRENORDowntimeReasonRowModel
    {
        public long EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        public string EquipmentDescription { get; set; }
        public long JobId { get; set; }
        public string JobName { get; set; }
        public TimeSpan TotalDuration { get; set; }
        public string JobTotalDurationAndPercent { get; set; }
        public string ProductionDurationAndPercent { get; set; }
        /// <summary>
        /// Maps each long key to a preformatted duration-and-percent text.
        /// </summary>
        public Dictionary<long, string> ReasonsDurationAndPercent { get; set; }
    }
    
    private class ReportedState
    {
        public static IEnumerable<ReportedState> GetStates()
        {
            return AllStates;
        }

        /// <summary>
        /// Order matters: GetRawDataColumnsRange uses the first and last entries as the range
        /// bounds, so the raw columns must sit in this order.
        /// </summary>
        private static readonly ReportedState[] AllStates = new[]
        {
            new ReportedState(ExtendedMachineStateType.Production,        "Production",       "Production_legend"),
            new ReportedState(ExtendedMachineStateType.Adjustment,        "Adjustment",       "Adjustment_legend"),
            new ReportedState(ExtendedMachineStateType.EmergencyStop,     "EmergencyStop",    "EmergencyStop_legend"),          
            new ReportedState(ExtendedMachineStateType.SwitchedOn,        "SwitchedOn",       "Downtime_legend"),          
            new ReportedState(ExtendedMachineStateType.SwitchedOff,       "SwitchedOff",      "SwitchedOff_legend"),
            new ReportedState(ExtendedMachineStateType.Maintenance,       "Maintenance",      "Maintenance_legend"),
            new ReportedState(ExtendedMachineStateType.Innovation,        "Innovation",       "Innovation_legend"),
            new ReportedState(ExtendedMachineStateType.Undefined,         "Undefined",        "Undefined_legend")
        };
        
        private string ResourceKey { get; set; }
        private ExtendedMachineStateType StateType { get; set; }
        public string LegendResourceKey { get; set; }

        public ReportedState(ExtendedMachineStateType stateType, string resourceKey, string legendResourceKey) 
        {
            StateType = stateType;
            ResourceKey = resourceKey;
            LegendResourceKey = legendResourceKey;
        }

        public double GetValue(WorkloadAnalyticsResult arg) 
        {
            // A state absent from the dictionary counts as 0 seconds.
            return arg.StateDurations.GetValueOrDefault(StateType);
        }

        public string GetFormattedValueFormula(BTL_StatesBarChartHorisontalWtihDowntimesTemplate parent, WorkloadAnalyticsResult arg)
        {
            // Structured reference to this state's raw-seconds column in the current row of the
            // RawData table.
            var source = $"RawData[[#This Row],[{GetRawDataColumnName(parent.Localizer)}]]";
            // A blank raw cell yields empty text; otherwise the parent's duration formatting
            // formula is applied to the cell.
            return $"=IF(ISBLANK({source}),\"\",{parent.BuildFormattedDuration(source)})";
        }

        public Func<WorkloadAnalyticsResult, string> CacheValueGetter(ILocalizationService<LocalizationResources> localizer)
        {
            // Passes the whole dictionary along with this state's value, so the percentage is
            // relative to the sum over all states.
            return o => GetLabelCache(localizer)(GetValue(o), o.StateDurations);
        }

        public static Func<double, Dictionary<ExtendedMachineStateType, double>, string> GetLabelCache(ILocalizationService<LocalizationResources> localizer)
        {
            return (value, Data) =>
            {
                double Sum = StateDurationsSum(Data);
                // Only shares of at least 4% get a label. Example: 7200 of 36000 seconds is 20%,
                // giving 2.0 hours and (20.0%); 1000 of 36000 is about 2.8%, giving an empty
                // label.
                if (value / Sum >= 0.04)
                {
                    return $"{(value / 3600):0.0}{localizer.Translate("Hours_short")}. ({value / Sum * 100:0.0}%)";
                }
                else
                {
                    return string.Empty;
                }
            };
        }

        public string GetRawDataColumnName(ILocalizationService<LocalizationResources> localizer)
        {
            // Joined with ", " and must match the RawData column headers exactly for the formula
            // references to resolve.
            return string.Join(", ", localizer.Translate(ResourceKey), localizer.Translate("Seconds_short"));
        }

        public string GetFormattedDataColumnName(ILocalizationService<LocalizationResources> localizer)
        {
            return localizer.Translate(ResourceKey);
        }

        public static string GetRawDataColumnsRange(ILocalizationService<LocalizationResources> localizer)
        {
            const string format = "[{0}]:[{1}]";
            // ^1 is the last element, so the range runs from the Production column to the
            // Undefined column.
            return string.Format(format, AllStates[0].GetRawDataColumnName(localizer), AllStates[^1].GetRawDataColumnName(localizer));
        }

    }
}
