/*
 * Turns a ProductionV2DataItem into one row that holds a single overtime entry and a single
 * suspension entry instead of arrays.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;

namespace Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData
{
    public class ProductionV2FlatDataItem
    {
        /// <summary>
        /// Copies the operator, quantity, shift name and bounds, and norm time. ShiftId and the two
        /// duration arrays are not carried over, so both single duration properties stay null until
        /// assigned.
        /// </summary>
        public ProductionV2FlatDataItem(ProductionV2DataItem item)
        {
            Operator = item.Operator;

            ActualQuantity = item.ActualQuantity;

            ShiftName = item.ShiftName;
            ShiftStart = item.ShiftStart;
            ShiftEnd = item.ShiftEnd;
            TotalNormTime = item.TotalNormTime;
        }

        public StaffData Operator { get; }

        public Quantity ActualQuantity { get; }

        public string ShiftName { get; }

        public DateTimeOffset ShiftStart { get; }

        public DateTimeOffset ShiftEnd { get; }

        public ReasonWithTechnologyOperationDurationData OvertimeDuration { get; set; }

        public ReasonWithTechnologyOperationDurationData OperationRunSuspendDuration { get; set; }

        public TimeSpan TotalNormTime { get; set; } = TimeSpan.Zero;
    }
}
