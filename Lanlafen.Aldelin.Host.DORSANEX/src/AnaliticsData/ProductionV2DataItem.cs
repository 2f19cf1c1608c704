/*
 * Records one operator's output on one shift, with the shift's id, name and bounds. It also holds
 * norm time and the overtime and suspension durations, split by technology operation. The six
 * constructor values are fixed, and the rest can be filled in later.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;

namespace Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData
{
    public class ProductionV2DataItem
    {
        public ProductionV2DataItem(Quantity quantity, StaffData staff, long? shiftId, string shiftName, DateTimeOffset shiftStart, DateTimeOffset shiftEnd)
        {
            ActualQuantity = quantity;
            Operator = staff;
            ShiftId = shiftId;
            ShiftName = shiftName;
            ShiftStart = shiftStart;
            ShiftEnd = shiftEnd;
        }

        public StaffData Operator { get; }

        public Quantity ActualQuantity { get; }

        public long? ShiftId { get; }

        public string ShiftName { get; }

        public DateTimeOffset ShiftStart { get; }

        public DateTimeOffset ShiftEnd { get; }

        public TimeSpan TotalNormTime { get; set; } = TimeSpan.Zero;

        /// <summary>
        /// Both duration arrays start empty rather than null, so they can be enumerated before
        /// anything is assigned.
        /// </summary>
        public ReasonWithTechnologyOperationDurationData[] OvertimeDurations { get; set; } = Array.Empty<ReasonWithTechnologyOperationDurationData>();

        public ReasonWithTechnologyOperationDurationData[] OperationRunSuspendDurations { get; set; } = Array.Empty<ReasonWithTechnologyOperationDurationData>();
    }
}
