using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Total duration and count of one downtime reason within a state.
    /// </summary>
    [JsonExcludeTypeInfo]
    public class WorkloadWithDowntimeReasonStat
    {
        /// <summary>
        /// Duration
        /// </summary>
        public TimeSpan Duration { get; set; }

        /// <summary>
        /// Count
        /// </summary>
        public int Count { get; set; }
    }

    /// <summary>
    /// Totals for one machine state and job type. ReasonStats is keyed by downtime reason id, and
    /// the ids resolve through ReasonNamesAndColors on the result.
    /// </summary>
    [JsonExcludeTypeInfo]
    public class WorkloadWithDowntimeReasonData
    {
        /// <summary>
        /// Summary data by downtime reason
        /// </summary>
        public Dictionary<long, WorkloadWithDowntimeReasonStat> ReasonStats { get; set; } = new();

        /// <summary>
        /// Machine state
        /// </summary>
        public MachineStateType State { get; set; }

        /// <summary>
        /// State duration
        /// </summary>
        public TimeSpan Duration { get; set; }

        /// <summary>
        /// Job type (time cover type)
        /// </summary>
        public StateCoverType? Type { get; set; }
    }

    [JsonExcludeTypeInfo]
    public class WorkloadWithDowntimeReasonsWorkCenterData
    {
        /// <summary>
        /// Work center ID
        /// </summary>
        public long WorkCenterId { get; set; }

        /// <summary>
        /// Work center name
        /// </summary>
        public string WorkCenterName { get; set; }

        /// <summary>
        /// Work center inventory number
        /// </summary>
        public string InventoryNumber { get; set; }

        /// <summary>
        /// Summary data associated with state
        /// </summary>
        public IReadOnlyCollection<WorkloadWithDowntimeReasonData> StateData { get; set; }
    }

    /// <summary>
    /// Per work center state data, with a shared lookup from reason id to name and color so each
    /// item carries only ids.
    /// </summary>
    [JsonExcludeTypeInfo]
    public partial class WorkloadWithDowntimeReasonsAnalyticResult
    {
        /// <summary>
        /// Downtime reasons data for all selected work centers
        /// </summary>
        public List<WorkloadWithDowntimeReasonsWorkCenterData> WorkCentersData { get; set; }

        /// <summary>
        /// Downtime reason names and colors for all reason IDs
        /// </summary>
        [JsonExcludeTypeInfo]
        public Dictionary<long, System.Tuple<string, string>> ReasonNamesAndColors { get; set; }

        /// <summary>
        /// ID of undefined downtime reason
        /// </summary>
        public long DefaultReasonId { get; set; }
    }
}
