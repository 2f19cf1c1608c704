/*
 * Describes one cycle record with its equipment, start and end times, durations, program, load
 * figures, product and released count.
 */
using System;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class CycleDetailModel
    {
        public long Id { get; set; }
        public long EquipmentId { get; set; }
        public string EquipmentName { get; set; }
        public DateTimeOffset StartDate { get; set; }
        public DateTimeOffset EndDate { get; set; }
        /// <summary>
        /// Nothing in this class derives Duration from StartDate and EndDate, so the two are set
        /// independently.
        /// </summary>
        public TimeSpan Duration { get; set; }
        public TimeSpan DowntimeDuration { get; set; }
        public string ProgramType { get; set; }
        public double AvgSpindleLoad { get; set; }
        public double WorkOnLoad { get; set; }
        public double WorkOnAutomate { get; set; }
        public long ProductId { get; set; }
        public string ProductName { get; set; }
        public string ProgramName { get; set; }
        /// <summary>
        /// Decimal rather than an integer type, so fractional counts can be stored.
        /// </summary>
        public decimal ReleasedCount { get; set; }
        /// <summary>
        /// Internal, so Type is visible only inside this assembly, unlike the other members.
        /// </summary>
        internal CycleAnalysisTypeModel Type { get; set; }
    }
}
