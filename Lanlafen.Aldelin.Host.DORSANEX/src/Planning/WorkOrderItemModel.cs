using System;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning;

/// <summary>
/// Work order item base model.
/// </summary>
public class WorkOrderItemBaseViewModel : IIdContainer
{
    /// <summary>
    /// Id.
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// Work order identifier.
    /// </summary>
    public long WorkOrderId { get; set; }

    /// <summary>
    /// Job identifier.
    /// </summary>
    public long JobId { get; set; }

    /// <summary>
    /// Quantity.
    /// </summary>
    public decimal Quantity { get; set; }
}

/// <summary>
/// Work order item view model.
/// </summary>
public class WorkOrderItemViewModel : WorkOrderItemBaseViewModel
{
    /// <summary>
    /// Name of work order.
    /// </summary>
    public required string WorkOrderName { get; set; }

    /// <summary>
    /// Name of job.
    /// </summary>
    public required string JobName { get; set; }

    /// <summary>
    /// Created by.
    /// </summary>
    public required string CreatedBy { get; set; }

    /// <summary>
    /// Date and time of creation.
    /// </summary>
    public DateTimeOffset CreatedOn { get; set; }

    /// <summary>
    /// Measure unit.
    /// </summary>
    public MeasureUnitBaseModel MeasureUnit { get; set; }
}

/// <summary>
/// Work order item input model.
/// </summary>
public class WorkOrderItemInputModel : WorkOrderItemBaseViewModel
{
}
