/*
 * Holds the query options for the downtime-reasons dynamics analytic: which work centers, machine
 * states, downtime statuses and reasons to include, the From/To period and its type, how the
 * period is split into detail subperiods, and whether to group by reason type and add
 * previous-period data.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DynamicsOfDowntimeReasonsFilter
    {
        /// <summary>
        /// Collections default to empty arrays rather than null, so an unset filter can be
        /// enumerated directly.
        /// </summary>
        public IReadOnlyCollection<long> WorkCenterIds { get; set; } = Array.Empty<long>();

        public IReadOnlyCollection<MachineStateType> StateTypes { get; set; } = Array.Empty<MachineStateType>();

        public IReadOnlyCollection<DowntimeStatus> DowntimeStatuses { get; set; } = Array.Empty<DowntimeStatus>();

        public IReadOnlyCollection<long> DowntimeReasonIds { get; set; } = Array.Empty<long>();

        public DateTimeOffset From { get; set; }

        public DateTimeOffset To { get; set; }

        public FilterPeriodType? FilterPeriodType { get; set; }

        public bool GroupByDowntimeReasonType { get; set; }

        public AnalyticSubperiodType DetailPeriodType { get; set; }

        public bool BuildPreviousPeriodData { get; set; }
    }
}
