using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Common filter of the event log, analytics and report requests: the work centers, the channel,
    /// the period and the shifts to take.
    /// </summary>
    public class EventLogBaseFilter
    {
        public long? EquipmentId { get; set; }

        public List<long> ItemIds { get; set; } = new List<long>();

        public int? Channel { get; set; }

        public DateTimeOffset DateTimeOffsetFrom { get; set; }

        public DateTimeOffset DateTimeOffsetUntil { get; set; }

        public FilterPeriod PeriodType { get; set; }

        public ShiftsFilter Shifts { get; set; } = ShiftsFilter.Empty;

        public StateCoverType[] ShowJobTypes { get; set; }

        /// <summary>
        /// The period start in the server's local time.
        /// </summary>
        public DateTimeOffset DateTimeFrom
        {
            get => DateTimeOffsetFrom.LocalDateTime;
            set => DateTimeOffsetFrom = value;
        }

        /// <summary>
        /// The period end in the server's local time.
        /// </summary>
        public DateTimeOffset DateTimeUntil
        {
            get => DateTimeOffsetUntil.LocalDateTime;
            set => DateTimeOffsetUntil = value;
        }

        /// <summary>
        /// Maximum number of rows; 0 means no limit.
        /// </summary>
        public int Count { get; set; }

        public int[] SelectedTypes { get; set; }

        public List<EventTypeFilter> SelectedEventTypes { get; set; }

        public List<DowntimeCategory> DowntimeTypes { get; set; }

        public bool ShowUnclassified { get; set; }

        /// <summary>
        /// Groups downtimes by category.
        /// </summary>
        public bool GroupBy { get; set; }

        /// <summary>
        /// Shows the production output.
        /// </summary>
        public bool ShowRelease { get; set; }

        /// <summary>
        /// Ids of the records (products) the data is limited to.
        /// </summary>
        public long[] RecordIds { get; set; }

        /// <summary>
        /// Replaces DateTimeOffsetFrom and DateTimeOffsetUntil by the shift the period type names
        /// (current, previous or last selected shift) in the schedule common to the filtered work
        /// centers and departments. Other period types keep the dates as they came.
        /// </summary>
        public void ConvertSelf(IScheduleAnalyticService scheduleAnalyticService)
        {
            var periodType = PeriodType?.Id;
            if (periodType != FilterPeriodType.CurrentShift && periodType != FilterPeriodType.PreviousShift && periodType != FilterPeriodType.LastSelectedShift)
            {
                return;
            }

            var structuralUnitIds = (ItemIds ?? new List<long>())
                .Concat((this as IDepartmentEventFilter)?.Departments ?? new List<long>())
                .Distinct()
                .ToList();
            if (!scheduleAnalyticService.TryGetCommonScheduleId(structuralUnitIds, out var scheduleId))
            {
                return;
            }

            var now = DateTimeOffset.Now;
            var period = periodType switch
            {
                FilterPeriodType.CurrentShift => scheduleAnalyticService.GetCurrentShiftPeriod(scheduleId.Value, now),
                FilterPeriodType.PreviousShift => scheduleAnalyticService.GetPreviousShiftPeriod(scheduleId.Value, now),
                _ => PeriodType.ShiftNameId.HasValue ? scheduleAnalyticService.GetLastShiftPeriod(scheduleId.Value, PeriodType.ShiftNameId.Value, now) : null
            };
            if (period == null)
            {
                return;
            }

            DateTimeOffsetFrom = period.Start;
            DateTimeOffsetUntil = period.End;
        }
    }
}
