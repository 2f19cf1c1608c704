using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// One state and its duration, shaped for JSON from the dictionary entry.
    /// </summary>
    [JsonExcludeTypeInfo]
    public class ExtendedMachineStateDuration
    {
        /// <summary>
        /// Extended machine state type
        /// </summary>
        public required ExtendedMachineStateType State { get; set; }

        /// <summary>
        /// Duration
        /// </summary>
        public required double Duration { get; set; }
    }

    /// <summary>
    /// Workload of one work center. Durations are kept in a dictionary with at most one entry per
    /// state, and are serialized only through Data.
    /// </summary>
    [JsonExcludeTypeInfo]
    public class WorkloadAnalyticsResult
    {
        /// <summary>
        /// Work center ID
        /// </summary>
        public required long WorkCenterId { get; set; }

        /// <summary>
        /// Work center name
        /// </summary>
        public required string WorkCenterName { get; set; }

        /// <summary>
        /// Duration data for each extended machine state
        /// </summary>
        [JsonExcludeTypeInfo]
        public ExtendedMachineStateDuration[] Data => StateDurations.Select(x =>
            new ExtendedMachineStateDuration() {
                State = x.Key,
                Duration = x.Value
            }).ToArray();

        /// <summary>
        /// Duration data dictionary where key is extended machine state and value is duration
        /// </summary>
        [JsonIgnore]
        public Dictionary<ExtendedMachineStateType, double> StateDurations { get; set; } = new();
    }

    /// <summary>
    /// The same workload limited to one day, given by Date.
    /// </summary>
    public class WorkloadAnalyticsResultByDay : WorkloadAnalyticsResult
    {
        /// <summary>
        /// Date of data
        /// </summary>
        public required DateTimeOffset Date { get; set; }
    }
}
