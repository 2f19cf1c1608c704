/*
 * Holds one dated schedule interval with its shift details. It is built from a stored interval,
 * from a template interval placed at a date, or as a copy. Trim clamps the interval into a window,
 * and IsValid then tells whether anything of it remains.
 */
using System;
using DORSANEX.Core.Exceptions;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ScheduleIntervalModel
    {
        public long Id { get; set; }
        public DateTimeOffset Start { get; set; }
        public DateTimeOffset End { get; set; }
        public long ShiftId { get; set; }
        public string ShiftName { get; set; }
        public string ShiftColor { get; set; }
        public long OriginalTemplateId { get; set; }
        public string OriginalTemplateName { get; set; }
        public bool IsWorkingTime { get; set; }

        /// <summary>
        /// The comparison is strict, so a zero-length interval counts as invalid.
        /// </summary>
        public bool IsValid()
        {
            return Start < End;
        }

        /// <summary>
        /// Only clamps and never reorders: trimming 10:00–11:00 to the window 12:00–13:00 yields
        /// Start 12:00 and End 11:00, which IsValid rejects.
        /// </summary>
        public void Trim(DateTimeOffset minStart, DateTimeOffset maxEnd)
        {
            if (Start < minStart)
                Start = minStart;
            if (End > maxEnd)
                End = maxEnd;
        }
        
        protected ScheduleIntervalModel(DateTimeOffset start, DateTimeOffset end, long shiftId, bool isWorkingTime = true)
        {
            Start = start;
            End = end;
            ShiftId = shiftId;
            IsWorkingTime = isWorkingTime;
        }

        public ScheduleIntervalModel(ScheduleInterval interval)
        {
            Id = interval.Id;
            Start = interval.Start;
            End = interval.End;
            ShiftId = interval.Shift.Id;
            ShiftName = interval.Shift.Name;
            ShiftColor = interval.Shift.Color;
            // A stored interval without a template gets -1 as its template id; its shift must be
            // present.
            OriginalTemplateId = interval.OriginalTemplate?.Id ?? -1;
            OriginalTemplateName = interval.OriginalTemplate?.Name;
            IsWorkingTime = interval.Shift.IsWorkingTime;
        }

        /// <summary>
        /// Template times are offsets from the given moment: midnight plus a 22:00–30:00 template
        /// interval gives 22:00 to 06:00 the next day. Id, names and color stay unset.
        /// </summary>
        public ScheduleIntervalModel(long scheduleTemplateId, ScheduleTemplateIntervalModel templateIntervalModel, DateTimeOffset offset)
        {
            OriginalTemplateId = scheduleTemplateId;
            Start = offset.Add(templateIntervalModel.Start);
            End = offset.Add(templateIntervalModel.End);
            ShiftId = templateIntervalModel.ShiftId;
            IsWorkingTime = templateIntervalModel.IsWorkingTime;
        }

        /// <summary>
        /// Copies every property, so trimming the copy leaves the original unchanged.
        /// </summary>
        public ScheduleIntervalModel(ScheduleIntervalModel original)
        {
            Id = original.Id;
            Start = original.Start;
            End = original.End;
            ShiftId = original.ShiftId;
            ShiftName = original.ShiftName;
            ShiftColor = original.ShiftColor;
            OriginalTemplateId = original.OriginalTemplateId;
            OriginalTemplateName = original.OriginalTemplateName;
            IsWorkingTime = original.IsWorkingTime;
        }

        public ScheduleIntervalModel()
        {
        }
    }
}
