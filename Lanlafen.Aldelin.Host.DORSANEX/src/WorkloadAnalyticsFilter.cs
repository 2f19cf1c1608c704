using System;
using System.Collections.Generic;
using DORSANEX.Core;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Filter for the workload dashboard. Work center and department lists have no default, so
    /// callers must supply them.
    /// </summary>
    public class WorkloadAnalyticsFilter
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
