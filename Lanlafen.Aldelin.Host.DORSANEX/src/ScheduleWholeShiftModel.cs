/*
 * Gathers schedule intervals into one shift span whose Start and End cover all of them. The shift
 * id and working flag come from the first interval only. Intervals added later with AddInterval
 * only widen the bounds and are not checked against that shift.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.Localization;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ScheduleWholeShiftModel
    {
        public DateTimeOffset Start { get; set; }
        public DateTimeOffset End { get; set; }
        public long ShiftId { get; set; }
        public bool IsWorking { get; set; }

        public List<ScheduleIntervalModel> Intervals { get; private set; }

        public void Trim(DateTimeSegment fromTo)
        {
            Trim(fromTo.StartDate, fromTo.EndDate);
        }

        /// <summary>
        /// Clamps the shared interval objects in place, drops those left empty and recomputes the
        /// bounds. With no interval left, Start becomes MaxValue and End MinValue, so Start lies
        /// after End. Intervals is replaced by a new list.
        /// </summary>
        public void Trim(DateTimeOffset minStart, DateTimeOffset maxEnd)
        {
            Intervals.ForEach(c => c.Trim(minStart, maxEnd));
            Intervals = Intervals.Where(c => c.IsValid()).ToList();

            Start = Intervals.Any() ? Intervals.Min(c => c.Start) : DateTimeOffset.MaxValue;
            End = Intervals.Any() ? Intervals.Max(c => c.End) : DateTimeOffset.MinValue;
        }
        
        public void AddInterval(ScheduleIntervalModel currentInterval)
        {
            Intervals.Add(currentInterval);
            if (currentInterval.Start < Start)
                Start = currentInterval.Start;
            if (currentInterval.End > End)
                End = currentInterval.End;
        }

        public ScheduleWholeShiftModel(ScheduleIntervalModel currentInterval) : this()
        {
            Start = currentInterval.Start;
            End = currentInterval.End;
            ShiftId = currentInterval.ShiftId;
            IsWorking = currentInterval.IsWorkingTime;
            
            Intervals.Add(currentInterval);
        }

        /// <summary>
        /// The public constructor chains here, so Intervals is never null.
        /// </summary>
        private ScheduleWholeShiftModel()
        {
            Intervals = new List<ScheduleIntervalModel>();
        }
    }
}
