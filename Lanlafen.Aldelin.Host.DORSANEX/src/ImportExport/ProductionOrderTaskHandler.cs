/*
 * Applies XML import tasks for production orders through ProductionOrderService, matching stored
 * orders by their trimmed external identifier. Create-or-update looks up the current order and
 * builds an input model, then either adds or updates it. It returns a result mapped from the view
 * model the service hands back. Removal deletes the matched order and returns an empty result. A
 * patch task sends each contained task back through Process and gathers the results into one
 * collection. Unmatched task types raise NotSupportedException.
 */
using System;
using System.Linq;
using DORSANEX.Core.ImportExport;
using Lanlafen.Aldelin.Host.DORSANEX.Planning;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport
{
    public class ProductionOrderTaskHandler : XmlTaskHandlerBase
    {
        private readonly ProductionOrderService productionOrderService;
        
        public ProductionOrderTaskHandler(ProductionOrderService productionOrderService, XmlTaskResultSerializer resultSerializer) : base(resultSerializer)
        {
            // No null check is done here; a null service fails only when a create, update or
            // remove runs.
            this.productionOrderService = productionOrderService;
        }

        public override XmlTaskResultBase Process(XmlTaskBase task)
        {
            XmlTaskResultCollection scope;
            
            switch (task)
            {
                case CreateOrUpdateProductionOrderTaskXml createProgramPackTask:
                    return CreateOrUpdate(createProgramPackTask.ProductionOrder);
                
                case RemoveProductionOrderTaskXml programPackTask:
                    Remove(programPackTask.ExternalIdentifier);
                    return new XmlTaskEmptyResult();
                
                case PatchProductionOrdersTaskXml patchProductionOrderTaskXml:
                    scope = new XmlTaskResultCollection();
                    
                    foreach (var patch in patchProductionOrderTaskXml.Patches)
                    {
                        // Each patch goes back through Process, so it may be any supported task,
                        // including another patch collection. The first failing patch stops the
                        // loop and no collection is returned.
                        scope.Add(Process(patch));
                    }

                    return scope;
                
                default:
                    throw new NotSupportedException(task.GetType().Name);
            }
        }

        /// <summary>
        /// Rejects null, empty or whitespace-only identifiers, since every lookup compares trimmed
        /// identifiers. A null production order itself would fail here with a
        /// NullReferenceException.
        /// </summary>
        private static void EnsureCorrect(ProductionOrderXml productionOrder)
        {
            if (string.IsNullOrWhiteSpace(productionOrder.ExternalIdentifier))
            {
                throw new InvalidOperationException("Production order identifier is not specified");
            }
        }

        private XmlTaskResultBase CreateOrUpdate(ProductionOrderXml productionOrder)
        {
            EnsureCorrect(productionOrder);

            // Stored orders with a null identifier are skipped, and SingleOrDefault throws if two
            // stored orders share the same trimmed identifier. For example, ' PO-7 ' in the XML
            // matches a stored 'PO-7', and the order is then saved as 'PO-7'.
            var productionOrderViewModel = productionOrderService.Get()
                .SingleOrDefault(po => po.ExternalIdentifier != null && po.ExternalIdentifier.Trim() == productionOrder.ExternalIdentifier.Trim());
            
            // The product is resolved before anything is written, so its Id can go into the input
            // model.
            var product = XmlTaskHelper.GetProductOrThrow(productionOrder.ProductCode);

            // Id 0 means a new order. An existing order keeps its current State, and a new one
            // starts as New.
            var inputModel = new ProductionOrderInputModel
            {
                Id = productionOrderViewModel?.Id ?? 0,
                Name = productionOrder.Name,
                ExternalIdentifier = productionOrder.ExternalIdentifier.Trim(),
                ProductId = product.Id,
                Deadline = productionOrder.Deadline,
                State = productionOrderViewModel?.State ?? ProductionOrderState.New,
                Quantity = productionOrder.Quantity,
                Comment = productionOrder.Comment,
                ErpOrderReference = productionOrder.ErpOrderReference,
                ErpOrderDetailReference = productionOrder.ErpOrderDetailReference,
            };

            // Add or Update is chosen by whether the lookup found an order. The result reflects
            // the view model the service returns, not the XML input.
            return MapToResult(productionOrderViewModel == null
                ? productionOrderService.Add(inputModel)
                : productionOrderService.Update(inputModel));
        }
        
        private void Remove(string externalIdentifier)
        {
            // Uses the same trimmed, null-skipping match as CreateOrUpdate. No match throws with
            // the untrimmed identifier in the message, and duplicates make SingleOrDefault throw.
            var programPackViewModel = productionOrderService
                .Get()
                .SingleOrDefault(po => po.ExternalIdentifier != null && po.ExternalIdentifier.Trim() == externalIdentifier.Trim()) 
                                        ?? throw new InvalidOperationException($"Production order with identifier '{externalIdentifier}' not found");
            
            productionOrderService.Delete(programPackViewModel.Id);
        }
        
        /// <summary>
        /// The result leaves out Deadline and State, and reports the product by name rather than by
        /// Id.
        /// </summary>
        private static XmlTaskResultProductionOrder MapToResult(ProductionOrderViewModel productionOrder)
        {
            return new XmlTaskResultProductionOrder
            {
                Id = productionOrder.Id,
                ExternalIdentifier = productionOrder.ExternalIdentifier,
                Name = productionOrder.Name,
                Product = productionOrder.ProductName,
                Quantity = productionOrder.Quantity,
                Comment = productionOrder.Comment,
                ErpOrderReference = productionOrder.ErpOrderReference,
                ErpOrderDetailReference = productionOrder.ErpOrderDetailReference,
            };
        }
    }
}
