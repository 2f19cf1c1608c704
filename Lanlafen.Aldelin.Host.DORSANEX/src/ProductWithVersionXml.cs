/*
 * Pairs a product with one version by copying both references from a
 * createOrUpdateProductWithVersion task; a null task throws NullReferenceException.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProductWithVersionXml
    {
        public ProductXml Product { get; set; }
        public ProductVersionXml Version { get; set; }

        public ProductWithVersionXml(CreateOrUpdateProductWithVersionTaskXml baseTask)
        {
            Product = baseTask.Product;
            Version = baseTask.Version;
        }
    }
}
