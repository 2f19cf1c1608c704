/*
 * View form of a template interval: start and end offsets with the shift's view model.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ScheduleTemplateIntervalViewModel
    {
        public TimeSpan Start { get; set; }
        public TimeSpan End { get; set; }
        public ShiftNameViewModel Shift { get; set; }
    }
}
