/*
 * Represents one node of a production tree, with its child nodes held in Items. A node can be
 * built empty with a placeholder name, from a product version with an optional technology version,
 * or from a work order. The constructors differ only in which source values they copy.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning
{
    public class ProductionTreeItem
    {
        public long? WorkOrderId { get; set; }
        public string DisplayName { get; set; }
        public long ProductId { get; set; }
        public long ProductVersionId { get; set; }
        public string? ProductVersion { get; set; }
        public long? TechnologyVersionId { get; set; }
        public string? TechnologyVersion { get; set; }
        public decimal Quantity { get; set; }
        public MeasureUnitBaseModel? MeasureUnit { get; set; }
        public ComponentSupplyingType SupplyingType { get; set; }
        /// <summary>
        /// A public field, not a property, that starts as an empty list, so child nodes can be
        /// added without a null check.
        /// </summary>
        public List<ProductionTreeItem> Items = [];
        public bool IsNotPresented { get; set; }
        public ProductionTreeItem()
        {
            // The default Guid text starts with 8 hex digits before the first hyphen, so the slice
            // gives a short hyphen-free name such as "3f2a9c01".
            DisplayName = Guid.NewGuid().ToString()[..8];
            ProductVersionId = 0;
            ProductVersion = String.Empty;
            SupplyingType = ComponentSupplyingType.Producing;
        }
        /// <summary>
        /// Passes the version's own name on as the display name.
        /// </summary>
        public ProductionTreeItem(
            SimpleProductVersion productVersion,
            TechnologyVersionModel? technologyVersion,
            decimal quantity,
            ComponentSupplyingType supplyingType) : this(
            productVersion.ProductVersionName,
            productVersion,
            technologyVersion,
            quantity,
            supplyingType)
        {
        }
        public ProductionTreeItem(
            string name,
            SimpleProductVersion productVersion,
            TechnologyVersionModel? technologyVersion,
            decimal quantity,
            ComponentSupplyingType supplyingType)
        {
            DisplayName = name;
            ProductId = productVersion.ProductId;
            ProductVersionId = productVersion.Id;
            ProductVersion = productVersion.ProductVersionName;
            // A null technology version leaves both the technology id and its name null.
            TechnologyVersionId = technologyVersion?.Id;
            TechnologyVersion = technologyVersion?.Name;
            Quantity = quantity;
            MeasureUnit = productVersion.MeasureUnit;
            SupplyingType = supplyingType;
        }
        /// <summary>
        /// WorkOrderId is set only here; the other constructors leave it null. The supplying type
        /// is always Producing.
        /// </summary>
        public ProductionTreeItem(WorkOrderInfo workOrder)
        {
            WorkOrderId = workOrder.Id;
            DisplayName = workOrder.DisplayName;
            ProductId = workOrder.ProductId;
            ProductVersion = workOrder.ProductVersionName;
            ProductVersionId = workOrder.ProductVersionId;
            TechnologyVersion = workOrder.TechnologyVersionName;
            TechnologyVersionId = workOrder.TechnologyVersionId;
            Quantity = workOrder.Quantity;
            MeasureUnit = workOrder.MeasureUnit;
            SupplyingType = ComponentSupplyingType.Producing;
        }
    }
}
