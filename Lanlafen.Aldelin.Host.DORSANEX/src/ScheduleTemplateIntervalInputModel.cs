/*
 * One template interval, given as start and end offsets with the id of its shift.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ScheduleTemplateIntervalInputModel : IScheduleTemplateIntervalModel
    {
        public TimeSpan Start { get; set; }
        public TimeSpan End { get; set; }
        public long ShiftId { get; set; }
    }
}
