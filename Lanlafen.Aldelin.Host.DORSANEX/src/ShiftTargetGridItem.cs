using System;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Grid row for shift targets: the plan's period and operator, its status worked out from its jobs,
/// and the planned against the actual quantity.
/// </summary>
public class ShiftTargetGridItem
{
    public long Id { get; set; }

    public DateTimeOffset StartDate { get; set; }

    public DateTimeOffset EndDate { get; set; }

    public string UserName { get; set; }

    public ShiftTargetStatus Status { get; set; }

    public decimal PlannedQuantity { get; set; }

    public decimal ActualQuantity { get; set; }

    public bool IsImported { get; set; }
}
