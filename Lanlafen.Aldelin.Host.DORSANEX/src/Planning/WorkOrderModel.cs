using System;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning;

/// <summary>
/// Work order base model.
/// </summary>
public class WorkOrderBaseModel : IIdContainer, IModelWithId
{
    /// <summary>
    /// Id.
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// External identifier.
    /// </summary>
    public string? ExternalIdentifier { get; set; }

    /// <summary>
    /// Name.
    /// </summary>
    public required string Name { get; set; }

    /// <summary>
    /// Identifier of production order.
    /// </summary>
    public long? ProductionOrderId { get; set; }

    /// <summary>
    /// Dependent work order identifier.
    /// </summary>
    public long? DependentWorkOrderId { get; set; }

    /// <summary>
    /// Identifier of product version.
    /// </summary>
    public long ProductVersionId { get; set; }

    /// <summary>
    /// Identifier of technology version.
    /// </summary>
    public long? TechnologyVersionId { get; set; }

    /// <summary>
    /// Quantity.
    /// </summary>
    public decimal Quantity { get; set; }

    /// <summary>
    /// Comment.
    /// </summary>
    public string? Comment { get; set; }
}

/// <summary>
/// Work order view model.
/// </summary>
public class WorkOrderViewModel : WorkOrderBaseModel
{
    /// <summary>
    /// ProductId.
    /// </summary>
    public long ProductId { get; set; }

    /// <summary>
    /// Name of product.
    /// </summary>
    public required string ProductName { get; set; }

    /// <summary>
    /// Measure unit.
    /// </summary>
    public MeasureUnitBaseModel MeasureUnit { get; set; }

    /// <summary>
    /// Name of technology.
    /// </summary>
    public string? TechnologyName { get; set; }

    /// <summary>
    /// Name of production order.
    /// </summary>
    public string? ProductionOrderName { get; set; }

    /// <summary>
    /// Name of dependent work order.
    /// </summary>
    public string? DependentWorkOrderName { get; set; }

    /// <summary>
    /// Created by.
    /// </summary>
    public required string CreatedBy { get; set; }

    /// <summary>
    /// Date and time of creation.
    /// </summary>
    public DateTimeOffset CreatedOn { get; set; }

    /// <summary>
    /// Is imported.
    /// </summary>
    public bool Imported { get; set; }
}

/// <summary>
/// Work order input model.
/// </summary>
public class WorkOrderInputModel : WorkOrderBaseModel
{
}
