/*
 * Carries a dated schedule interval as start, end and shift id.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ScheduleIntervalDto
    {
        public DateTimeOffset Start { get; set; }
        public DateTimeOffset End { get; set; }
        public long ShiftId { get; set; }
    }
}
