/*
 * Describes a correction to a job: the actual start and end times, the actual quantity and the
 * planned quantity. Each sits in its own nullable section, so a request can carry any combination.
 * In both quantity sections the quantity must be set at initialisation, while the comment is
 * optional.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class JobAdjustmentRequest
    {
        public ActualTimeAdjustment? ActualTime { get; set; }
        public ActualQuantityAdjustment? ActualQuantity { get; set; }
        public PlannedQuantityAdjustment? PlannedQuantity { get; set; }
    }

    public class ActualTimeAdjustment
    {
        public DateTimeOffset? Start { get; set; }
        public DateTimeOffset? End { get; set; }
    }

    public class ActualQuantityAdjustment
    {
        public required QuantityModel Quantity { get; set; }
        public string? Comment { get; set; }
    }

    public class PlannedQuantityAdjustment
    {
        public required decimal Quantity { get; set; }
        public string? Comment { get; set; }
    }
}
