/*
 * Extends the state duration with a period number, a string start key, a start time and a flag
 * that marks the current period.
 */
using Lanlafen.DORSANEX.Contracts;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class StatePeriodDurationModel : StateDurationModel
    {
        public int PeriodNumber { get; set; }
        public string PeriodStartKey { get; set; }
        public DateTimeOffset PeriodStart { get; set; }
        public bool IsCurrentPeriod { get; set; }
    }
}
