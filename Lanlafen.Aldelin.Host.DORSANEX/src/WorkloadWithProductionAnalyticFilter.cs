using System;
using System.Collections.Generic;
using DORSANEX.Core;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Filter for workload with production output. An empty ProductIds list is the default, and the
    /// period is split into detail sub-periods, with the previous period built as well when
    /// requested.
    /// </summary>
    public class WorkloadWithProductionAnalyticFilter
    {
        /// <summary>
        /// Work center IDs
        /// </summary>
        public required IReadOnlyCollection<long> WorkCenterIds { get; set; } = Array.Empty<long>();

        /// <summary>
        /// Department IDs
        /// </summary>
        public required IReadOnlyCollection<long> DepartmentIds { get; set; } = Array.Empty<long>();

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
        public required ShiftsFilter Shifts { get; set; } = ShiftsFilter.Empty;

        /// <summary>
        /// Type of filter period
        /// </summary>
        public required FilterPeriodType? FilterPeriodType { get; set; }

        /// <summary>
        /// Output count is displayed
        /// </summary>
        public required bool ShowOutput { get; set; }

        /// <summary>
        /// Production type is selected for analytic calculation
        /// </summary>
        public required IReadOnlyCollection<long> ProductIds { get; set; } = Array.Empty<long>();

        /// <summary>
        /// Job type filter
        /// </summary>
        public required IReadOnlyCollection<StateCoverType> ShowJobTypes { get; set; } = Array.Empty<StateCoverType>();

        /// <summary>
        /// Type of period of analytic by every detail period are built
        /// </summary>
        public required AnalyticSubperiodType DetailPeriodType { get; set; }

        /// <summary>
        /// Should build previous period data
        /// </summary>
        public required bool BuildPreviousPeriod { get; set; }
    }
}
