/*
 * Dispatches a single product task, by its concrete type, to the matching product service call and
 * maps the returned product entity into a product result. For tasks that also carry version data,
 * the version is created or create-or-updated against the product just returned, so the product
 * call must come first. Removal returns null instead of a result. Any other task type raises
 * NotSupportedException naming that type.
 */
using System;
using DORSANEX.Core.ImportExport;
using Lanlafen.Orm;
using AutoMapper;
using DORSANEX.Core;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProductTasksHandler(IProductTaskService productTaskService, XmlTaskResultSerializer resultSerializer) : XmlTaskHandlerBase(resultSerializer)
{
    private readonly IProductTaskService _productTaskService = productTaskService ?? throw new ArgumentNullException(nameof(productTaskService));

    public override XmlTaskResultBase Process(XmlTaskBase task)
    {
        ReferenceBookOfProducts product = null;

        if(task is CreateProductWithVersionTaskXml createProductAndVersionTask)
        {
            product = _productTaskService.CreateProduct(createProductAndVersionTask.Product);
            // The version is attached to the entity returned by the create call, but the result
            // maps the product, not the version.
            _productTaskService.CreateProductVersion(product, createProductAndVersionTask.Version);
            
            return Map<XmlTaskResultProduct>(product);
        }

        if (task is CreateProductWithoutVersionTaskXml createProductTask)
        {
            product = _productTaskService.CreateProduct(createProductTask.Product);
            
            return Map<XmlTaskResultProduct>(product);
        }

        if (task is CreateOrUpdateProductWithVersionTaskXml createOrUpdateProductAndVersionTask)
        {
            product = _productTaskService.CreateOrUpdateProduct(createOrUpdateProductAndVersionTask.Product);
            _productTaskService.CreateOrUpdateProductVersion(product, createOrUpdateProductAndVersionTask.Version);
            
            return Map<XmlTaskResultProduct>(product);
        }

        if (task is CreateOrUpdateProductWithoutVersionTaskXml createOrUpdateProductTask)
        {
            product = _productTaskService.CreateOrUpdateProduct(createOrUpdateProductTask.Product);
            
            return Map<XmlTaskResultProduct>(product);
        }

        if (task is UpdateProductTaskXml updateProductTask)
        {
            // The stored product is looked up by OldCode rather than by the code inside the
            // incoming product data.
            product = _productTaskService.UpdateProduct(updateProductTask.OldCode, updateProductTask.Product);

            return Map<XmlTaskResultProduct>(product);
        }

        if (task is RemoveProductTaskXml removeProductTask)
        {
            _productTaskService.RemoveProduct(removeProductTask.Code);

            // Callers get null for removals, so they must not expect a result object.
            return null;
        }

        throw new NotSupportedException(task.GetType().Name);
    }
}
