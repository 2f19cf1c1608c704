/*
 * Carries report options for downtime reason dynamics on top of the event-log base filter: state,
 * status and reason selections, plus the subperiod type and grouping and previous-period flags.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DynamicsOfDowntimeReasonsReportFilter : EventLogBaseFilter
    {
        public List<MachineStateType> StateTypes { get; set; } = new();

        public List<DowntimeStatus> DowntimeStatuses { get; set; } = new();

        /// <summary>
        /// Reasons arrive as id-name pairs, and the default is an empty array, not null.
        /// </summary>
        public IdNameModel[] DowntimeReasons { get; set; } = Array.Empty<IdNameModel>();

        public bool BuildPrevPeriodData { get; set; }

        public bool GroupByDowntimeType { get; set; }

        public AnalyticSubperiodType DetailPeriodType { get; set; }
    }
}
