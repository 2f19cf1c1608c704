using Newtonsoft.Json;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Downtime reason type sent to the client together with its id, inner guid and name.
    /// </summary>
    [JsonExcludeTypeInfo]
    public class DowntimeReasonTypeInfo
    {
        public required long Id { get; set; }
        public required System.Guid InnerGuid { get; set; }
        public required string Name { get; set; }
    }

    /// <summary>
    /// Downtime reason as sent to dashboards. Category and system-defined reason are kept for
    /// server-side grouping but left out of the JSON.
    /// </summary>
    [JsonExcludeTypeInfo]
    public class DowntimeReasonInfo
    {
        public required long Id { get; set; }

        public required string Name { get; set; }

        public string Color { get; set; }

        public DowntimeReasonTypeInfo Type { get; set; }

        [JsonIgnore]
        public DowntimeCategory Category { get; set; }

        [JsonIgnore]
        public SystemDefinedReasonOfDowntime? SystemDefinedReasonOfDowntime { get; set; }
    }

    /// <summary>
    /// Count and total duration of one downtime reason. Duration is in seconds and includes both
    /// working and non-working time.
    /// </summary>
    [JsonExcludeTypeInfo]
    public class DowntimeClassificationInfo
    {
        /// <summary>
        /// Downtime reason info
        /// </summary>
        public required DowntimeReasonInfo Reason { get; set; }

        /// <summary>
        /// Downtime count
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Downtime (working and non working time) duration in seconds
        /// </summary>
        public double Duration { get; set; }
    }

    /// <summary>
    /// The same totals restricted to one work center; one item exists per reason and work center
    /// pair.
    /// </summary>
    [JsonExcludeTypeInfo]
    public class WorkCenterDowntimeClassificationInfo : DowntimeClassificationInfo
    {
        /// <summary>
        /// Work center name
        /// </summary>
        public required string WorkCenterName { get; set; }

        /// <summary>
        /// Work center ID
        /// </summary>
        public required long WorkCenterId { get; set; }
    }

    /// <summary>
    /// Total holds reason totals across all selected work centers, and ByWorkCenter holds the same
    /// figures split per work center.
    /// </summary>
    [JsonExcludeTypeInfo]
    public class DowntimeClassificationAnalyticResult
    {
        /// <summary>
        /// Summation data for each downtime reason for selected work centers
        /// </summary>
        public required IReadOnlyCollection<DowntimeClassificationInfo> Total { get; set; }

        /// <summary>
        /// Data for each work center in context of downtime reasons
        /// </summary>
        public required IReadOnlyCollection<WorkCenterDowntimeClassificationInfo> ByWorkCenter { get; set; }
    }
}
