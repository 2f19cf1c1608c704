/*
 * Builds a PeriodContext from a ScheduleSegment, storing the segment itself, its bounds and its
 * shift details as named contexts. The static getters read those keys from any PeriodContext, and
 * the instance properties read them from this one.
 */
using Lanlafen.Orm;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments
{
    /// <summary>
    /// Смена рабочего дня
    /// </summary>
    public class ScheduleShiftPeriodContext : PeriodContext
    {
        /// <summary>
        /// nameof makes the key the literal text ScheduleSegment.
        /// </summary>
        public const string ScheduleSegmentContext = nameof(ScheduleSegment);
        public const string ShiftNameIdContext = "ShiftNameId";
        public const string ShiftNameContext = "ShiftName";
        public const string ShiftColorContext = "ShiftColor";
        public const string ShiftStartContext = "ShiftStart";
        public const string ShiftEndContext = "ShiftEnd";

        #region static methods
        public static long? GetShiftNameId(PeriodContext periodContext) => periodContext.GetSafe<long?>(ShiftNameIdContext);
        public static string GetShiftName(PeriodContext periodContext) => periodContext.GetSafe<string>(ShiftNameContext);
        public static DateTimeOffset GetShiftStart(PeriodContext periodContext) => periodContext.GetSafe<DateTimeOffset>(ShiftStartContext);
        public static DateTimeOffset? GetShiftEnd(PeriodContext periodContext) => periodContext.GetSafe<DateTimeOffset?>(ShiftEndContext);
        #endregion

        #region contexts
        public long? ShiftNameId => this.GetContext(ShiftNameIdContext)?.GetValue<long?>();
        public string ShiftName => this.GetContext(ShiftNameContext)?.GetValue<string>();
        public string ShiftColor => this.GetContext(ShiftColorContext)?.GetValue<string>();
        public DateTimeOffset Start => this.StartDate;
        /// <summary>
        /// Reading EndDate.Value throws InvalidOperationException when the period has no end.
        /// </summary>
        public DateTimeOffset End => this.EndDate.Value;
        /// <summary>
        /// True only when the segment had a Shift with a ShiftNameId; a segment without a shift
        /// gives false.
        /// </summary>
        public bool IsWorkingTime => this.ShiftNameId.HasValue;
        #endregion

        #region application contexts
        public static ScheduleShiftPeriodContext Create(ScheduleSegment scheduleSegment)
        {
            return new ScheduleShiftPeriodContext(scheduleSegment);
        }
        #endregion

        #region ctor
        public ScheduleShiftPeriodContext(ScheduleSegment scheduleSegment) : base(scheduleSegment.Start, scheduleSegment.End)
        {
            this.AddContext(ShiftStartContext, scheduleSegment.Start);
            this.AddContext(ShiftEndContext, scheduleSegment.End);
            this.AddContext(ScheduleSegmentContext, scheduleSegment);
            // With no Shift on the segment, the three shift contexts are still added, with null
            // values.
            this.AddContext(ShiftNameIdContext, scheduleSegment.Shift?.ShiftNameId);
            this.AddContext(ShiftNameContext, scheduleSegment.Shift?.ShiftName);
            this.AddContext(ShiftColorContext, scheduleSegment.Shift?.ShiftColor);
        }
        #endregion
    }
}
