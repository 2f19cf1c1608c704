using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning;

/// <summary>
/// Work order possible job item.
/// </summary>
public class WorkOrderPossibleJobItem
{
    /// <summary>
    /// Work order identifier.
    /// </summary>
    public long WorkOrderId { get; set; }

    /// <summary>
    /// Name of work order.
    /// </summary>
    public required string WorkOrderName { get; set; }

    /// <summary>
    /// Job identifier.
    /// </summary>
    public long JobId { get; set; }

    /// <summary>
    /// Name of job.
    /// </summary>
    public required string JobName { get; set; }

    /// <summary>
    /// Quantity.
    /// </summary>
    public decimal Quantity { get; set; }

    /// <summary>
    /// Measure unit.
    /// </summary>
    public MeasureUnitBaseModel MeasureUnit { get; set; }
}
