/*
 * Holds one row of aggregated analytics for a single grouped period: double totals per machine
 * state, decimal quantities split by acceptance, the period's bounds and its position flags. It
 * has no behaviour, so every value comes from whatever fills it.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [JsonExcludeTypeInfo]
    public class WorkloadWithProductionAnalyticItem
    {
        public string GroupPeriod { get; set; }
        /// <summary>
        /// State totals are double while the quantities below are decimal, so C# needs an explicit
        /// cast to combine them in arithmetic.
        /// </summary>
        public double Production { get; set; }
        public double Adjustment { get; set; }
        public double EmergencyStop { get; set; }
        public double SwitchedOn { get; set; }
        public double SwitchedOff { get; set; }
        public double Maintenance { get; set; }
        public double Innovation { get; set; }
        public double Undefined { get; set; }
        public decimal RejectedQuantity { get; set; }
        public decimal AcceptedQuantity { get; set; }
        public decimal UnknownQuantity { get; set; }
        /// <summary>
        /// DateTimeOffset keeps each bound's UTC offset, so bounds from different offsets still
        /// compare as the same instant.
        /// </summary>
        public DateTimeOffset StartPeriodDate { get; set; }
        public DateTimeOffset EndPeriodDate { get; set; }
        /// <summary>
        /// Nothing here ties this flag or PeriodNumber to the dates; whoever fills the row must
        /// keep them consistent.
        /// </summary>
        public bool IsPreviousPeriod { get; set; }
        public int PeriodNumber { get; set; }
    }
}
