using System;
using System.Collections.Generic;
using DORSANEX.Core;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Analytic filter for downtime classification
    /// </summary>
    public class DowntimeClassificationAnalyticFilter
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
        /// Machine state filter
        /// </summary>
        public required IReadOnlyCollection<MachineStateType> StateTypes { get; set; } = Array.Empty<MachineStateType>();

        /// <summary>
        /// Job type filter
        /// </summary>
        public required IReadOnlyCollection<StateCoverType> ShowJobTypes { get; set; } = Array.Empty<StateCoverType>();

        /// <summary>
        /// Should unclassified downtime be in report
        /// </summary>
        public required bool ShowUnclassified { get; init; }

        /// <summary>
        /// Should in report build groups by downtime category
        /// </summary>
        public required bool GroupByDowntimeCategory { get; init; }
    }
}
