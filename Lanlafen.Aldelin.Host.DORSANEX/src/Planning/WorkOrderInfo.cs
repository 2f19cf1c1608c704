/*
 * Holds the work order values that ProductionTreeItem's work-order constructor copies into a tree
 * node. Members marked required must be set in the object initializer, but the technology id and
 * name may still be null.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning;

public class WorkOrderInfo
{
    public long Id { get; set; }
    public long? ProductionOrderId { get; set; }
    public long? DependentWorkOrderId { get; set; }
    public required string DisplayName { get; set; }
    public required long ProductId { get; set; }
    public required long ProductVersionId { get; set; }
    public required string ProductVersionName { get; set; }
    public required long? TechnologyVersionId { get; set; }
    public required string? TechnologyVersionName { get; set; }
    public required decimal Quantity { get; set; }
    public MeasureUnitBaseModel? MeasureUnit { get; set; }
}
