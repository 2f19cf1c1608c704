/*
 * Holds one period's output figures: its number and time bounds, a subperiod kind, accepted,
 * rejected and undefined quantities in two decimal sets, and a planned value.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class OutputAnalyticsData
    {
        public int PeriodNumber { get; set; }

        public DateTimeOffset Start { get; set; }

        public DateTimeOffset End { get; set; }

        public AnalyticSubperiodType DetailedPeriod { get; set; }

        public decimal MachineDataAccepted { get; set; }

        public decimal MachineDataRejected { get; set; }

        public decimal MachineDataUndefined { get; set; }

        public decimal ActualDataAccepted { get; set; }

        public decimal ActualDataRejected { get; set; }

        public decimal ActualDataUndefined { get; set; }

        /// <summary>
        /// Planned data is a double, unlike the decimal quantities, so arithmetic mixing them needs
        /// an explicit conversion.
        /// </summary>
        public double PlannedData { get; set; }
    }
}
