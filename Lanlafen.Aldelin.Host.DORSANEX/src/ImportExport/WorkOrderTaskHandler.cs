/*
 * Handles work order tasks: create-or-update, remove, setting dependencies, and patch tasks that
 * run a list of such tasks through Process in order. Work orders and production orders are found
 * by external identifier, comparing trimmed strings on both sides and skipping stored entries
 * without one. CreateOrUpdate resolves and checks every reference before writing. It then adds or
 * updates the work order, reconciles the work orders that depend on it, and returns the stored
 * state re-read from WorkOrderService. Dependents are replaced under the Put update method and
 * only added to under any other.
 */
using System;
using System.Linq;
using DORSANEX.Core.ImportExport;
using Lanlafen.Aldelin.Host.DORSANEX.Planning;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport
{
    public class WorkOrderTaskHandler : XmlTaskHandlerBase
    {
        private readonly WorkOrderService workOrderService;
        private readonly ProductionOrderService productionOrderService;

        public override XmlTaskResultBase Process(XmlTaskBase task)
        {
            switch (task)
            {
                case CreateOrUpdateWorkOrderTaskXml createOrUpdateTask: {
                    return CreateOrUpdate(createOrUpdateTask.WorkOrder);
                }
                case RemoveWorkOrderTaskXml removeTask: {
                    Remove(removeTask.ExternalIdentifier);
                    return new XmlTaskEmptyResult();
                }
                case SetWorkOrderDependenciesTaskXml setWorkOrderDependenciesTask: {
                    SetWorkOrderDependencies(setWorkOrderDependenciesTask);
                    return new XmlTaskEmptyResult();
                }
                case PatchWorkOrdersTaskXml patchTask: {
                    var result = new XmlTaskResultCollection();
                    // Each patch goes back through Process, so a patch may itself be a patch task.
                    // An exception in one stops the loop, and patches already applied are not
                    // undone here.
                    foreach (var task2 in patchTask.Patches)
                    {
                        result.Add(Process(task2));
                    }
                    return result;
                }
                default: {
                    // Tasks of any other type are rejected, with the type name as the message.
                    throw new NotSupportedException(task.GetType().Name);
                }
            }
        }

        /// <summary>
        /// Only the work order's own identifier is required. Blank or whitespace-only values are
        /// rejected before any lookup.
        /// </summary>
        private static void EnsureCorrect(WorkOrderXml workOrder)
        {
            if (string.IsNullOrWhiteSpace(workOrder.ExternalIdentifier))
            {
                throw new InvalidOperationException("Work order identifier is not specified");
            }
        }

        /// <summary>
        /// Returns null when no production order identifier is given, so the link is optional, but
        /// a given identifier that matches nothing throws. SingleOrDefault also throws if two
        /// stored orders trim to the same identifier.
        /// </summary>
        private ProductionOrderViewModel GetProductionOrder(WorkOrderXml workOrder)
        {
            if (string.IsNullOrWhiteSpace(workOrder.ProductionOrderIdentifier))
            {
                return null;
            }
            else
            {
                var productionOrderIdentifier = workOrder.ProductionOrderIdentifier.Trim();

                return productionOrderService
                    .Get()
                    .SingleOrDefault(po => po.ExternalIdentifier != null && po.ExternalIdentifier.Trim() == productionOrderIdentifier) ??
                    throw new InvalidOperationException($"Production order with identifier '{productionOrderIdentifier}' not found");
            }
        }

        /// <summary>
        /// Same pattern as GetProductionOrder, applied to the single work order this one depends
        /// on. No identifier gives null, and an unknown identifier throws.
        /// </summary>
        private WorkOrderViewModel GetDependentWorkOrder(WorkOrderXml workOrder)
        {
            if (string.IsNullOrWhiteSpace(workOrder.DependentOrderIdentifier))
            {
                return null;
            }
            else
            {
                var dependentOrderIdentifier = workOrder.DependentOrderIdentifier.Trim();

                return workOrderService
                    .Get()
                    .SingleOrDefault(wo => wo.ExternalIdentifier != null && wo.ExternalIdentifier.Trim() == dependentOrderIdentifier) ??
                    throw new InvalidOperationException($"Work order with identifier '{dependentOrderIdentifier}' not found");
            }
        }

        /// <summary>
        /// Trims and de-duplicates the listed identifiers, then maps them to ids in one query, and
        /// the counts must match. For example, ' A', 'A' and 'B' become A and B. If only A is
        /// stored, one id comes back against two identifiers and the call throws. The same check
        /// throws when two stored work orders trim to one listed identifier.
        /// </summary>
        private (long[] dependingWorkOrderIds, ObjectUpdateMethod updateMethod) GetDependingWorkOrderIds(WorkOrderCollectionXml workOrderCollection)
        {
            var dependingIdentifiers = workOrderCollection.InnerArray
                .Select(externalIdentifier => externalIdentifier.Trim())
                .Distinct()
                .ToArray();
            // An empty list skips the query and yields no ids. The collection's update method is
            // still returned and applied by the caller.
            var dependingWorkOrderIds = dependingIdentifiers.Length == 0
                ? Array.Empty<long>()
                : workOrderService
                    .Get()
                    .Where(workOrder => workOrder.ExternalIdentifier != null && dependingIdentifiers.Contains(workOrder.ExternalIdentifier.Trim()))
                    .Select(workOrder => workOrder.Id)
                    .ToArray();
            if (dependingIdentifiers.Length != dependingWorkOrderIds.Length)
            {
                throw new InvalidOperationException("Some of depending work orders not found");
            }
            return (dependingWorkOrderIds, workOrderCollection.UpdateMethod);
        }

        private XmlTaskResultBase CreateOrUpdate(WorkOrderXml workOrderXml)
        {
            // Every lookup below runs before Add or Update, so a bad or unknown reference throws
            // before anything is written.
            EnsureCorrect(workOrderXml);

            var productionOrder = GetProductionOrder(workOrderXml);
            var dependentWorkOrder = GetDependentWorkOrder(workOrderXml);
            var dependingWorkOrders = GetDependingWorkOrderIds(workOrderXml.DependingOrderIdentifiers);

            // The trimmed identifier is both the lookup key and the value written to the model.
            var externalIdentifier = workOrderXml.ExternalIdentifier.Trim();
            var workOrder = workOrderService
                .Get()
                .SingleOrDefault(wo => wo.ExternalIdentifier != null && wo.ExternalIdentifier.Trim() == externalIdentifier);

            // ProductVersion is read without a null check, so it must be present.
            // TechnologyVersion may be absent, in which case the model gets a null technology id.
            var productVersion = XmlTaskHelper.GetProductVersionOrThrow(workOrderXml.ProductVersion.ProductCode, workOrderXml.ProductVersion.VersionNumber);
            var technologyVersion = workOrderXml.TechnologyVersion != null
                ? XmlTaskHelper.GetTechnologyVersionOrThrow(workOrderXml.TechnologyVersion)
                : null;

            // An Id of 0 marks a new work order. It only reaches Add, because Update is chosen
            // whenever a match was found.
            var model = new WorkOrderInputModel
            {
                Id = workOrder?.Id ?? 0,
                Name = workOrderXml.Name,
                ExternalIdentifier = externalIdentifier,
                ProductVersionId = productVersion.Id,
                TechnologyVersionId = technologyVersion?.Id,
                Quantity = workOrderXml.Quantity,
                Comment = workOrderXml.Comment,
                ProductionOrderId = productionOrder?.Id,
                DependentWorkOrderId = dependentWorkOrder?.Id
            };
            var result = workOrder == null
                ? workOrderService.Add(model)
                : workOrderService.Update(model);

            // Dependents are linked to the saved id, so they are processed only after Add or
            // Update returns it.
            ProcessDependencies(result.Id, dependingWorkOrders.dependingWorkOrderIds, dependingWorkOrders.updateMethod);

            // Re-reads the work order by id, so the result reflects the stored values after the
            // dependency changes.
            return MapToResult(workOrderService.Get(result.Id));
        }

        /// <summary>
        /// The current dependents are the work orders whose DependentWorkOrderId points at this
        /// one. GetDiff compares them with the requested ids by equality. Its Add entries are
        /// linked to this work order, and its Remove entries are unlinked only under Put, so any
        /// other update method never drops an existing dependent.
        /// </summary>
        private void ProcessDependencies(long workOrderId, long[] dependingWorkOrderIds, ObjectUpdateMethod updateMethod)
        {
            var currentDependingWorkOrderIds = workOrderService
                .Get()
                .Where(wo => wo.DependentWorkOrderId == workOrderId)
                .Select(wo => wo.Id)
                .ToArray();

            var diff = CollectionDiffHelper.GetDiff(currentDependingWorkOrderIds, dependingWorkOrderIds, (dependencyId, dependingWorkOrderId) => dependencyId == dependingWorkOrderId);

            foreach (var dependencyId in diff.Add)
            {
                workOrderService.AddDependency(workOrderId, dependencyId);
            }
            if (updateMethod == ObjectUpdateMethod.Put)
            {
                foreach (var dependencyId in diff.Remove)
                {
                    workOrderService.RemoveDependency(dependencyId);
                }
            }
        }

        /// <summary>
        /// Both the stored and the given identifiers are trimmed for matching, while the error
        /// message shows the identifier as given.
        /// </summary>
        private void Remove(string externalIdentifier)
        {
            var workOrder = workOrderService
                .Get()
                .SingleOrDefault(wo => wo.ExternalIdentifier != null && wo.ExternalIdentifier.Trim() == externalIdentifier.Trim()) ??
                throw new InvalidOperationException($"Work order with identifier '{externalIdentifier}' not found");
            workOrderService.Delete(workOrder.Id);
        }

        /// <summary>
        /// Reconciles the dependents of an existing work order by the same rules as CreateOrUpdate,
        /// without touching the work order's own fields.
        /// </summary>
        private void SetWorkOrderDependencies(SetWorkOrderDependenciesTaskXml task)
        {
            var workOrderIdentifier = task.ExternalIdentifier;
            var workOrder = workOrderService
                .Get()
                .SingleOrDefault(po => po.ExternalIdentifier != null && po.ExternalIdentifier.Trim() == workOrderIdentifier.Trim()) ??
                throw new InvalidOperationException($"Work order with identifier '{workOrderIdentifier}' not found");

            var dependingWorkOrders = GetDependingWorkOrderIds(task.DependingOrderIdentifiers);

            ProcessDependencies(workOrder.Id, dependingWorkOrders.dependingWorkOrderIds, dependingWorkOrders.updateMethod);
        }

        /// <summary>
        /// Copies names from the view model for the production order, dependent order, product and
        /// technology, and ids only for the work order itself.
        /// </summary>
        private static XmlTaskResultWorkOrder MapToResult(WorkOrderViewModel workOrder)
        {
            return new XmlTaskResultWorkOrder
            {
                Id = workOrder.Id,
                ExternalIdentifier = workOrder.ExternalIdentifier,
                Name = workOrder.Name,
                ProductionOrder = workOrder.ProductionOrderName,
                DependentOrder = workOrder.DependentWorkOrderName,
                ProductVersion = workOrder.ProductName,
                TechnologyVersion = workOrder.TechnologyName,
                Comment = workOrder.Comment,
                Quantity = workOrder.Quantity
            };
        }

        /// <summary>
        /// Both services are stored as given, and the result serializer goes to the base handler.
        /// </summary>
        public WorkOrderTaskHandler(WorkOrderService workOrderService, ProductionOrderService productionOrderService, XmlTaskResultSerializer resultSerializer) : base(resultSerializer)
        {
            this.workOrderService = workOrderService;
            this.productionOrderService = productionOrderService;
        }
    }
}
