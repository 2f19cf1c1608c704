/*
 * Builds and saves the tree of work orders for a production order. BuildProductionTree loads the
 * order's existing work orders into a list that serves as a pool, then picks or derives the root
 * item. FillTree expands items breadth-first through their technologies' components, attaching a
 * pooled work order to a component when ExtractProvisionedWorkOrder finds one and removing it from
 * the pool so it is used once. Components with no matching work order become new items sized from
 * the parent quantity. PersistProductionTree goes the other way: it deletes work orders missing
 * from the tree, then adds or updates one per producing item, linked to its parent's work order.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Exceptions;
using System.Linq.Expressions;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Planning;

public class ProductionTreeService(
    ProductionOrderService productionOrderService,
    WorkOrderService workOrderService,
    IDatabaseContext dbContext,
    IProductService productService,
    ITechnologyVersionService technologyVersionService)
{
    private readonly ProductionOrderService productionOrderService = productionOrderService;
    private readonly WorkOrderService workOrderService = workOrderService;
    private readonly IDatabaseContext dbContext = dbContext;
    private readonly IProductService productService = productService;
    private readonly ITechnologyVersionService technologyVersionService = technologyVersionService;

    /// <summary>
    /// One component line while the tree is expanded; WorkOrder stays null when no pooled work
    /// order was matched to it.
    /// </summary>
    private class ComponentInfo
    {
        public required SimpleProductVersion Component { get; init; }
        public required TechnologyVersionModel Technology { get; init; }
        public WorkOrderInfo? WorkOrder { get; init; }
        public required decimal Quantity { get; init; }
        public required ComponentSupplyingType SupplyingType { get; init; }

        /// <summary>
        /// Gives a short name and quantity label for the entry.
        /// </summary>
        public override string ToString()
        {
            return $"{Component.ProductVersionName} - {Quantity}";
        }
    }

    /// <summary>
    /// Returns a deferred query; callers call ToList on it, so later removals from the pool only
    /// change the in-memory list and never the stored work orders.
    /// </summary>
    private IQueryable<WorkOrderInfo> GetWorkOrders(long productionOrderId)
    {
        var query = workOrderService.Get()
            .Where(o => o.ProductionOrderId == productionOrderId)
            .Select(wo => new WorkOrderInfo
            {
                Id = wo.Id,
                ProductionOrderId = wo.ProductionOrderId,
                DependentWorkOrderId = wo.DependentWorkOrderId,
                DisplayName = wo.Name,

                ProductId = wo.ProductId,
                ProductVersionId = wo.ProductVersionId,
                ProductVersionName = wo.ProductName,
                TechnologyVersionId = wo.TechnologyVersionId,
                TechnologyVersionName = wo.TechnologyName,

                Quantity = wo.Quantity,
                MeasureUnit = wo.MeasureUnit
            });
        return query;
    }
    /// <summary>
    /// Builds the full tree for a production order, starting from the work order for the order's
    /// product that has no dependent work order, or from the product's active version when there is
    /// no such work order.
    /// </summary>
    public ProductionTreeItem? BuildProductionTree(long productionOrderId)
    {
        var productionOrder = productionOrderService.Get(productionOrderId);
        var productId = productionOrder.ProductId;
        var workOrdersProvision = GetWorkOrders(productionOrderId).ToList();
        // Several work orders can match here; only the first one found is used as the root.
        var rootWorkOrder = workOrdersProvision.FirstOrDefault(x => x.ProductId == productionOrder.ProductId && !x.DependentWorkOrderId.HasValue);  // work order produces production order's product

        // This runs even when a root work order exists, so a product with no active version fails
        // before the work order's version is looked at; SingleOrDefault also throws if more than
        // one version is active.
        long producibleItemId = productService.GetVersions(productionOrder.ProductId).SingleOrDefault(v => v.VersionStatus == Status.Active)?.Id ?? throw new ProductHasNoActiveVersionException(productionOrder.ProductName);
        if (rootWorkOrder != null)
        {
            // Use version specified in work order 
            producibleItemId = rootWorkOrder.ProductVersionId;
        }
        var producibleItem = GetProductVersion(producibleItemId);
        TechnologyVersionModel? technologyVersion = null;
        // A root work order supplies its own technology; without one, the active technology of the
        // chosen version is used, and either path can leave the technology null.
        if (rootWorkOrder != null)
        {
            technologyVersionService.TryGet(rootWorkOrder.TechnologyVersionId, out technologyVersion);
        }
        else 
        { 
            technologyVersion = technologyVersionService.GetActiveTechnology(producibleItemId);
        }

        if (technologyVersion != null)
        {
            // The technology must belong to the chosen product version; a work order pointing at
            // another version's technology raises InvalidOperationException here.
            if (technologyVersion.ProductVersion != producibleItemId)
            {
                throw new InvalidOperationException($"Product version ({producibleItem.ProductVersionName}) and producible item of technology '{technologyVersion.TechnologyName}' are not equal");
            }
        }
        
        // Taking the root out of the pool keeps FillTree from matching it again as a component of
        // itself.
        if (rootWorkOrder != null) workOrdersProvision.Remove(rootWorkOrder);
        var tree = rootWorkOrder != null ? new ProductionTreeItem(rootWorkOrder) : new ProductionTreeItem(producibleItem, technologyVersion, productionOrder.Quantity, ComponentSupplyingType.Producing);
        // External components are included only when no root work order exists, that is, when the
        // tree is planned from the technology rather than from saved work orders.
        FillTree(tree, workOrdersProvision, rootWorkOrder==null);

        return tree;
    }
    /// <summary>
    /// Rebuilds the subtree for one edited item, checking that its product version and technology
    /// exist and belong together before matching it against the order's work orders.
    /// </summary>
    public ProductionTreeItem? BuildProductionTree(long productionOrderId, ProductionTreeItem treeItem)
    {
        var productVersion = GetProductVersion(treeItem.ProductVersionId);
        technologyVersionService.TryGet(treeItem.TechnologyVersionId, out var technologyVersion);
        if (productVersion == null) throw new EntityNotFoundException<ProductVersion>(treeItem.ProductVersionId);
        if (treeItem.TechnologyVersionId != null && technologyVersion == null) throw new EntityNotFoundException<TechnologyVersion>(treeItem.TechnologyVersionId.Value);
        if (technologyVersion != null && technologyVersion.ProductVersion != productVersion.Id)
        {
            throw new InvalidOperationException($"Product version ({productVersion.ProductName} #{productVersion.VersionNumber}) and producible item of technology '{technologyVersion.TechnologyName}' is not equal");
        }

        var workOrdersProvision = GetWorkOrders(productionOrderId).ToList();
        // The matched work order leaves the pool even when the branch below ignores it, so
        // FillTree cannot hand it to a component.
        var rootWorkOrder = ExtractProvisionedWorkOrder(workOrdersProvision, productVersion, technologyVersion, treeItem.Quantity);

        // A stock-supplied item never takes the matched work order and keeps the caller's display
        // name, version, technology, quantity and supplying type.
        var tree = rootWorkOrder != null && treeItem.SupplyingType != ComponentSupplyingType.UseStocks ? new ProductionTreeItem(rootWorkOrder) : new ProductionTreeItem(treeItem.DisplayName, productVersion, technologyVersion, treeItem.Quantity, treeItem.SupplyingType);
        FillTree(tree, workOrdersProvision, rootWorkOrder == null);

        return tree;
    }

    /// <summary>
    /// Writes an edited tree back as work orders; deletions come first, so only work orders still
    /// referenced by WorkOrderId survive to be updated.
    /// </summary>
    public void PersistProductionTree(long productionOrderId, ProductionTreeItem root)
    {
        // Failing here, before any delete, leaves the stored work orders untouched when the
        // production order id is unknown.
        if (!productionOrderService.TryGet(productionOrderId, out var _)) throw new EntityNotFoundException<ProductionOrder>(productionOrderId);

        // Collect work orders that are not used in tree
        var usedWorkOrders = GetItemWorkOrders(root);
        // Materialized before the deletes, so the lookup by id further down searches this snapshot
        // rather than the database.
        var existingWorkOrders = workOrderService.Get().Where(o => o.ProductionOrderId == productionOrderId).ToArray();
        var notUsedWorkOrders = existingWorkOrders.Where(o => !usedWorkOrders.Contains(o.Id)).Select(o => o.Id).ToArray();

        // Delete unused work orders
        workOrderService.Delete(notUsedWorkOrders);

        // Add/update tree work orders
        var queue = new Queue<(long?, ProductionTreeItem)>();
        // The root is queued with a null parent id, so its work order depends on no other work
        // order.
        queue.Enqueue((default!, root));

        // Breadth-first order means a parent's work order is added or updated before its children
        // are queued, so each child receives the parent's new id as DependentWorkOrderId.
        while (queue.TryDequeue(out var pair))
        {
            long workOrderId = default;
            var workOrderInfo = new WorkOrderInputModel
            {
                Name = pair.Item2.DisplayName,
                DependentWorkOrderId = pair.Item1,
                ProductionOrderId = productionOrderId,
                ProductVersionId = pair.Item2.ProductVersionId,
                TechnologyVersionId = pair.Item2.TechnologyVersionId,
                Quantity = pair.Item2.Quantity
            };

            // Items without a WorkOrderId find no match here and get a new work order.
            var workOrder = existingWorkOrders.FirstOrDefault(o => o.Id == pair.Item2.WorkOrderId);

            switch (pair.Item2.SupplyingType)
            {
                case ComponentSupplyingType.Producing:
                    if (workOrder != null)
                    {
                        workOrderInfo.Id = workOrder.Id;
                        workOrderId = workOrderService.Update(workOrderInfo).Id;
                    }
                    else
                    {
                        workOrderId = workOrderService.Add(workOrderInfo).Id;
                    }
                    break;
                // A stock-supplied item drops any saved work order it had, and its subtree first;
                // continue then skips its children, so nothing below it is saved.
                case ComponentSupplyingType.UseStocks:
                    if (workOrder != null)
                    {
                        workOrderService.RemoveSubtree(workOrder.Id);
                        workOrderService.Delete(workOrder.Id);
                    }
                    continue;
            }
            // Children take workOrderId as their parent; it is still 0 for any supplying type that
            // wrote no work order.
            foreach (var item in pair.Item2.Items)
            {
                queue.Enqueue((workOrderId, item));
            }
        }
    }

    /// <summary>
    /// Collects the WorkOrderId of this item and all its descendants, parent before children; items
    /// without one add nothing.
    /// </summary>
    private long[] GetItemWorkOrders(ProductionTreeItem item)
    {
        var items = item.WorkOrderId.HasValue ? new[] { item.WorkOrderId!.Value } : Array.Empty<long>();
        var childItems = item.Items.SelectMany(GetItemWorkOrders).ToArray();
        return items.Concat(childItems).ToArray();
    }

    /// <summary>
    /// Expands treeItem by walking technology components breadth-first; each queue entry pairs the
    /// tree item to attach under with the component to attach, and the root entry only reuses
    /// treeItem itself.
    /// </summary>
    private void FillTree(ProductionTreeItem treeItem, List<WorkOrderInfo>? workOrdersProvision, bool includeExternalComponents)
    {
        // An item with no technology has no components to expand, and a stock-supplied item is
        // taken as is.
        if (treeItem.TechnologyVersionId == null || treeItem.SupplyingType == ComponentSupplyingType.UseStocks) return;

        var provisionedWorkOrder = workOrdersProvision.FirstOrDefault(o => o.Id == treeItem.WorkOrderId);
        long id = provisionedWorkOrder != null ? provisionedWorkOrder.ProductVersionId : treeItem.ProductVersionId;
        long? technologyVersionId = provisionedWorkOrder != null ? provisionedWorkOrder.TechnologyVersionId : treeItem.TechnologyVersionId.Value;
        var technologyVersion = default(TechnologyVersionModel);
        technologyVersionService.TryGet(technologyVersionId, out technologyVersion);

        var root = new ComponentInfo
        {
            Component = GetProductVersion(id),
            Technology = technologyVersion,
            Quantity = +treeItem.Quantity,
            WorkOrder = provisionedWorkOrder,
            SupplyingType = ComponentSupplyingType.Producing
        };
        var queue = new Queue<(ProductionTreeItem?, ComponentInfo)>();
        queue.Enqueue((default!, root));

        while (queue.TryDequeue(out var pair))
        {
            {
                // With external components off, stock-supplied components are dropped entirely,
                // and no child item is made for them.
                if (!includeExternalComponents && pair.Item2.SupplyingType == ComponentSupplyingType.UseStocks) continue;

                var parentItem = pair.Item1;

                if (parentItem != null)
                {
                    var childItem = pair.Item2.WorkOrder != null ? new ProductionTreeItem(pair.Item2.WorkOrder) : new ProductionTreeItem(pair.Item2.Component, pair.Item2.Technology, pair.Item2.Quantity, pair.Item2.SupplyingType);
                    // With external components off, a child that matched no saved work order is
                    // flagged IsNotPresented.
                    childItem.IsNotPresented = !includeExternalComponents && !childItem.WorkOrderId.HasValue;

                    parentItem.Items.Add(childItem);
                    parentItem = childItem;
                }
                else
                {
                    parentItem = treeItem;
                }
                if (parentItem.TechnologyVersionId.HasValue)
                {
                    // Work orders that depend on the parent's work order are tried first; when the
                    // parent has no work order, both sides are null and pooled work orders with no
                    // dependent qualify.
                    var dependencies = workOrdersProvision.Where(o => o.DependentWorkOrderId == parentItem.WorkOrderId).ToList();
                    foreach (var component in GetComponents(parentItem.TechnologyVersionId.Value))
                    {
                        // The component's per-unit quantity is scaled by the parent quantity, e.g.
                        // 2 per unit under a parent of 5 gives 10 to cover.
                        var remainingQuantity = component.Quantity * parentItem.Quantity;

                        // Each pass covers part of the need: with 10 needed and a matched work
                        // order of 6, a child of 6 is made and 4 remain; if no further work order
                        // matches, a new child of 4 ends the loop. The loop runs at least once, so
                        // a zero need still yields one child, and a work order larger than the
                        // rest leaves remaining below zero and stops.
                        do
                        {
                            GetComponentInfo(dependencies, component, remainingQuantity,
                                out var provisionedWorkOrderForComponent,
                                out var componentProductVersion,
                                out var componentTechnology,
                                out var quantity);
                            // The match was already removed from dependencies; removing it from
                            // the pool too stops any other parent from claiming it.
                            if (provisionedWorkOrderForComponent != null) workOrdersProvision.Remove(provisionedWorkOrderForComponent);

                            var foundComponent = new ComponentInfo
                            {
                                Component = componentProductVersion,
                                Technology = componentTechnology,
                                WorkOrder = provisionedWorkOrderForComponent,
                                Quantity = quantity,
                                SupplyingType = component.SupplyingType
                            };

                            remainingQuantity -= foundComponent.Quantity;
                            queue.Enqueue((parentItem, foundComponent));
                        } while (remainingQuantity > 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resolves one component: a matched work order supplies its own version, technology and
    /// quantity, otherwise the component's version and technology are used with the still-uncovered
    /// quantity.
    /// </summary>
    private void GetComponentInfo(List<WorkOrderInfo> dependencies, ComponentInfo component, decimal componentQuantity, out WorkOrderInfo? workOrder, out SimpleProductVersion productVersion, out TechnologyVersionModel technologyVersion, out decimal quantity)
    {
        workOrder = ExtractProvisionedWorkOrder(dependencies!, component.Component, component.Technology, componentQuantity);
        productVersion = workOrder != null ? GetProductVersion(workOrder.ProductVersionId) : component.Component;
        if (workOrder != null)
        {
            technologyVersionService.TryGet(workOrder.TechnologyVersionId, out technologyVersion);
        }
        else
        {
            technologyVersion = component.Technology;
        }
        quantity = workOrder != null ? workOrder.Quantity : componentQuantity;
    }

    /// <summary>
    /// Tries six matches from most to least specific and takes the first hit, e.g. with work orders
    /// of quantity 10 and 4 for the same version and technology, a request for 4 takes the second
    /// by the first rule, while a request for 5 falls to the second rule and takes whichever comes
    /// first. With no technology the first two rules compare against null, so work orders that
    /// carry a technology id are matched by the version or product rules.
    /// </summary>
    private WorkOrderInfo? ExtractProvisionedWorkOrder(List<WorkOrderInfo> workOrdersProvision, SimpleProductVersion producingItem, TechnologyVersionModel technologyVersion, decimal quantity)
    {
        // Product version, technology version and quantity are mentioned in work order
        var order = workOrdersProvision.FirstOrDefault(wo => wo.ProductVersionId == producingItem.Id && wo.TechnologyVersionId == technologyVersion?.Id && wo.Quantity == quantity) ??
        // Product version and technology version are mentioned in work order
        workOrdersProvision.FirstOrDefault(wo => wo.ProductVersionId == producingItem.Id && wo.TechnologyVersionId == technologyVersion?.Id) ??
        // Product version, quantity
        workOrdersProvision.FirstOrDefault(wo => wo.ProductVersionId == producingItem.Id && wo.Quantity == quantity) ??
        // Product version                     
        workOrdersProvision.FirstOrDefault(wo => wo.ProductVersionId == producingItem.Id) ??
        // Product, quantity
        workOrdersProvision.FirstOrDefault(wo => wo.ProductId == producingItem.ProductId && wo.Quantity == quantity) ??
        // Product
        workOrdersProvision.FirstOrDefault(wo => wo.ProductId == producingItem.ProductId);
        if (order != null) workOrdersProvision.Remove(order); // Do not use already provisioned work order that can satisfy several components
        return order;
    }

    /// <summary>
    /// Lists the components of every operation of every stage of the technology, producing
    /// components ahead of the others; the version and active technology of each are looked up one
    /// by one after the query has run.
    /// </summary>
    private ComponentInfo[] GetComponents(long technologyVersionId)
    {
        return dbContext.Session.Query.All<TechnologyComponent>()
          .Where(c => c.Operation.Stage.TechnologyVersion.Id == technologyVersionId)
          .OrderBy(c => c.SupplyingType == ComponentSupplyingType.Producing ? 0 : 1)
          .AsEnumerable()
          .Select(c => new ComponentInfo
          {
              Component = GetProductVersion(c.Component.Id),
              Technology = technologyVersionService.GetActiveTechnology(c.Component.Id),
              Quantity = c.Quantity,
              SupplyingType = c.SupplyingType
          })
        .ToArray();
    }
    /// <summary>
    /// Joins the version with its product to fill name, code and measure unit, leaving the unit
    /// null when the product has none, and throws EntityNotFoundException when no version has this
    /// id.
    /// </summary>
    private SimpleProductVersion GetProductVersion(long id)
    {
        var query = dbContext.Session.Query.All<ProductVersion>()
            .Join(
            dbContext.Session.Query.All<ReferenceBookOfProducts>(),
            version => version.Product,
            product => product,
            (version, product) => new SimpleProductVersion
            {
                Id = version.Id,
                VersionNumber = version.VersionNumber,
                ProductId = product.Id,
                ProductName = product.Name,
                Code = product.Code,
                MeasureUnit = product.MeasureUnit != null ? new MeasureUnitBaseModel { Name = product.MeasureUnit.Name, Symbol = product.MeasureUnit.Symbol } : default
            })
            .SingleOrDefault(version => version.Id == id) ?? throw new EntityNotFoundException<ProductVersion>(id);
        return query;
    }
}
