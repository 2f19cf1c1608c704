/*
 * Holds a template interval as time offsets with its shift's id, name and working flag. It is
 * built from a stored interval or copied from another model.
 */
using System;
using System.Text.Json.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ScheduleTemplateIntervalModel : IScheduleTemplateIntervalModel
    {
        public long Id { get; set; }
        public TimeSpan Start { get; set; }
        public TimeSpan End { get; set; }
        public long ShiftId { get; set; }
        public string ShiftName { get; set; }
        public bool IsWorkingTime { get; set; }

        /// <summary>
        /// The stored interval's shift must be present, since its id, name and working flag are
        /// read.
        /// </summary>
        public ScheduleTemplateIntervalModel(ScheduleTemplateInterval templateInterval)
        {
            Id = templateInterval.Id;
            Start = templateInterval.Start;
            End = templateInterval.End;
            ShiftId = templateInterval.Shift.Id;
            ShiftName = templateInterval.Shift.Name;
            IsWorkingTime = templateInterval.Shift.IsWorkingTime;
        }

        /// <summary>
        /// Copies everything except Id, so the copy has Id 0.
        /// </summary>
        public ScheduleTemplateIntervalModel(ScheduleTemplateIntervalModel originalModel)
        {
            Start = originalModel.Start;
            End = originalModel.End;
            ShiftId = originalModel.ShiftId;
            ShiftName = originalModel.ShiftName;
            IsWorkingTime = originalModel.IsWorkingTime;
        }

        public ScheduleTemplateIntervalModel()
        {
        }
    }
}
