/*
 * Handles product-type XML tasks by checking which of four task classes arrived and forwarding its
 * ProductTypeXml to the matching method of the injected factory, whose result is returned.
 */
using System;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProductTypeTasksHandler : XmlTaskHandlerBase
    {
        private readonly IReferenceBookXmlFactory<ProductTypeXml, XmlTaskResultProductType> factory;

        public ProductTypeTasksHandler(IReferenceBookXmlFactory<ProductTypeXml, XmlTaskResultProductType> factory,
            XmlTaskResultSerializer resultSerializer)
            : base(resultSerializer)
        {
            this.factory = factory;
        }

        public override XmlTaskResultBase Process(XmlTaskBase task)
        {
            if (task is CreateProductTypeTaskXml createTask)
                return factory.Create(createTask.ProductType);

            if (task is CreateOrUpdateProductTypeTaskXml createOrUpdateTask)
                return factory.CreateOrUpdate(createOrUpdateTask.ProductType);

            if (task is UpdateProductTypeTaskXml updateTask)
                return factory.Update(updateTask.Name, updateTask.ProductType);

            if (task is RemoveProductTypeTaskXml removeTask)
            {
                factory.Remove(removeTask.Name);
                // A removed product type has no result to report, so null goes back.
                return null;
            }

            // Other task classes end here with their type name as the message; a null task fails
            // every pattern test and then fails at GetType.
            throw new NotSupportedException(task.GetType().Name);
        }
    }
}
