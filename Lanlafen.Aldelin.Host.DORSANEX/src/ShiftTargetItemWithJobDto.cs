/*
 * Plain data holder linking an item of a shift target to a job view, with its own start, end and
 * quantity.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ShiftTargetItemWithJobDto
    {
        public long Id { get; set; }
        public long ShiftTargetId { get; set; }
        public JobForShiftTargetDto Job { get; set; }
        public DateTimeOffset Start { get; set; }
        public DateTimeOffset End { get; set; }
        public decimal Quantity { get; set; }


    }
}
