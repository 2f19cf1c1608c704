using System;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning;

/// <summary>
/// Production order base model.
/// </summary>
public class ProductionOrderBaseModel : IIdContainer, IModelWithId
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
    /// Identifier of product.
    /// </summary>
    public required long ProductId { get; set; }

    /// <summary>
    /// Quantity.
    /// </summary>
    public required decimal Quantity { get; set; }

    /// <summary>
    /// State.
    /// </summary>
    public ProductionOrderState State { get; set; }

    /// <summary>
    /// Deadline.
    /// </summary>
    public DateTimeOffset Deadline { get; set; }

    /// <summary>
    /// Reference of ERP order if this production order is from erp external system.
    /// </summary>
    public string? ErpOrderReference { get; set; }

    /// <summary>
    /// Reference of ERP order detail.
    /// </summary>
    public string? ErpOrderDetailReference { get; set; }

    /// <summary>
    /// Comment.
    /// </summary>
    public string? Comment { get; set; }
}

/// <summary>
/// ProductionOrder view model.
/// </summary>
public class ProductionOrderViewModel : ProductionOrderBaseModel
{

    /// <summary>
    /// Name of product.
    /// </summary>
    public required string ProductName { get; set; }

    /// <summary>
    /// Created by.
    /// </summary>
    public string? CreatedBy { get; set; }

    /// <summary>
    /// Date and time of created.
    /// </summary>
    public DateTimeOffset CreatedOn { get; set; }

    /// <summary>
    /// Is imported.
    /// </summary>
    public bool Imported { get; set; }

    /// <summary>
    /// Measure unit.
    /// </summary>
    public MeasureUnitBaseModel MeasureUnit { get; set; }
}

/// <summary>
/// ProductionOrder input model.
/// </summary>
public class ProductionOrderInputModel : ProductionOrderBaseModel
{
}
