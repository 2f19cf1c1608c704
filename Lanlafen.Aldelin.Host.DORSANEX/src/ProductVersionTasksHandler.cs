/*
 * Dispatches a single product-version task, by its concrete type, to the product service and maps
 * the outcome to a version result. The two tasks that also set a version status map to a product
 * result instead. Those two tasks first reset every version of the product to NotActive and only
 * then give one chosen version the requested status, so the reset cannot overwrite it. Removal
 * returns null, and any other task type raises NotSupportedException.
 */
using System;
using DORSANEX.Core.ImportExport;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProductVersionTasksHandler(IProductTaskService productTaskService, XmlTaskResultSerializer resultSerializer) : XmlTaskHandlerBase(resultSerializer)
{
    private readonly IProductTaskService _productTaskService = productTaskService ?? throw new ArgumentNullException(nameof(productTaskService));

    public override XmlTaskResultBase Process(XmlTaskBase task)
    {
        ReferenceBookOfProducts product = null;
        ProductVersion version = null;

        if (task is CreateProductVersionTaskXml createProductVersionTask)
        {
            version = _productTaskService.CreateProductVersion(createProductVersionTask.ProductCode, createProductVersionTask.Version);
            
            return Map<XmlTaskResultProductVersion>(version);
        }

        if (task is CreateOrUpdateProductVersionTaskXml createOrUpdateProductVersionTask)
        {
            version = _productTaskService.CreateOrUpdateProductVersion(createOrUpdateProductVersionTask.ProductCode, createOrUpdateProductVersionTask.Version);

            return Map<XmlTaskResultProductVersion>(version);
        }

        if (task is CreateProductAndVersionStatus createProductAndVersionStatus)
        {
            product = _productTaskService.CreateProduct(createProductAndVersionStatus.Product);
            // The version is created with null version data, so its number and fields come from
            // whatever the service produces for that case.
            version = _productTaskService.CreateProductVersion(product, null);
            foreach (var productVersion in product.Versions)
            {
                productVersion.SetVersionStatus(Status.NotActive);
            }
            // Runs after the reset loop so that the chosen version keeps the requested status even
            // if it is among the product's versions.
            version.SetVersionStatus(createProductAndVersionStatus.Status);

            return Map<XmlTaskResultProduct>(product);
        }

        if (task is UpdateProductVersionTaskXml updateProductVersionTask)
        {
            version = _productTaskService.UpdateProductVersion(updateProductVersionTask.ProductCode, updateProductVersionTask.OldVersionNumber, updateProductVersionTask.Version);

            return Map<XmlTaskResultProductVersion>(version);
        }

        if (task is UpdateProductAndVersionStatus updateProductVersionAndStatus)
        {
            product = _productTaskService.UpdateProduct(updateProductVersionAndStatus.OldCode, updateProductVersionAndStatus.Product);
            // The version with the highest VersionNumber receives the status, e.g. versions 1, 2
            // and 5 pick 5. First throws InvalidOperationException if the product has no versions.
            version = product.Versions.OrderByDescending(v => v.VersionNumber).First();
            foreach (var productVersion in product.Versions)
            {
                productVersion.SetVersionStatus(Status.NotActive);
            }
            version.SetVersionStatus(updateProductVersionAndStatus.Status);

            // The result maps the product rather than the version whose status changed.
            return Map<XmlTaskResultProduct>(product);
        }

        if (task is RemoveProductVersionTaskXml removeProductVersionTask)
        {
            _productTaskService.RemoveProductVersion(removeProductVersionTask.ProductCode, removeProductVersionTask.VersionNumber);

            return null;
        }

        throw new NotSupportedException(task.GetType().Name);
    }
}
