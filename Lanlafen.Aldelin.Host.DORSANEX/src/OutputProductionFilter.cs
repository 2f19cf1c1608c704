/*
 * Base filter for output queries, holding id sets, a time range, a period type and analytic types.
 * ConvertSelf copies the range, period, work centers and departments into a DepartmentEventFilter
 * and has it convert itself with the schedule service. It then reads back only the from and until
 * bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class OutputProductionFilter
    {
        /// <summary>
        /// The arrays default to empty rather than null.
        /// </summary>
        public long[] ProductIds { get; set; } = Array.Empty<long>();

        public long[] WorkCenterIds { get; set; } = Array.Empty<long>();

        public long[] DepartmentIds { get; set; } = Array.Empty<long>();

        public DateTimeOffset DateTimeFrom { get; set; }

        public DateTimeOffset DateTimeUntil { get; set; }

        public FilterPeriod PeriodType { get; set; } = FilterPeriod.Empty;

        public OutputAnalyticsType[] Types { get; set; } = Array.Empty<OutputAnalyticsType>();

        public void ConvertSelf(IScheduleAnalyticService scheduleAnalyticService)
        {
            // Null id arrays become empty lists, so the event filter always receives non-null
            // collections.
            var filter = new DepartmentEventFilter
            {
                DateTimeOffsetFrom = this.DateTimeFrom,
                DateTimeOffsetUntil = this.DateTimeUntil,
                PeriodType = this.PeriodType,
                ItemIds = this.WorkCenterIds?.ToList() ?? new List<long>(),
                Departments = this.DepartmentIds?.ToList() ?? new List<long>(),
            };
            filter.ConvertSelf(scheduleAnalyticService);
            // Only the two bounds are copied back; PeriodType and the id arrays on this filter
            // stay as they were.
            this.DateTimeFrom = filter.DateTimeOffsetFrom;
            this.DateTimeUntil = filter.DateTimeOffsetUntil;
        }
    }
}
