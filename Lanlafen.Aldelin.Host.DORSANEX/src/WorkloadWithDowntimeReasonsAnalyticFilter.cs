using System;
using System.Collections.Generic;
using DORSANEX.Core;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Filter for workload combined with downtime reasons. It has the same shape as the workload
    /// filter.
    /// </summary>
    public class WorkloadWithDowntimeReasonsAnalyticFilter
    {
        /// <summary>
        /// Work center IDs
        /// </summary>
        public required IReadOnlyCollection<long> WorkCenterIds { get; set; }

        /// <summary>
        /// Department IDs
        /// </summary>
        public required IReadOnlyCollection<long> DepartmentIds { get; set; }

        /// <summary>
        /// Date period from
        /// </summary>
        public required DateTimeOffset From { get; set; }

        /// <summary>
        /// Date period to
        /// </summary>
        public required DateTimeOffset To { get; set; }

        /// <summary>
        /// Shifts filter
        /// </summary>
        public required ShiftsFilter Shifts { get; set; }

        /// <summary>
        /// Type of filter period
        /// </summary>
        public required FilterPeriodType? PeriodType { get; set; }

        /// <summary>
        /// Job type filter
        /// </summary>
        public required IReadOnlyCollection<StateCoverType> ShowJobTypes { get; set; } = Array.Empty<StateCoverType>();
    }
}
