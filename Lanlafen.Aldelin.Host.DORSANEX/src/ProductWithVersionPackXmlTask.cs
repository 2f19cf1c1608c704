/*
 * Bundles many product-with-version pairs into one pack task. A null sequence gives an empty
 * Products array, and the array is a copy taken at construction.
 */
using System.Linq;
using DORSANEX.Core.ImportExport;
using System.Collections.Generic;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProductWithVersionPackXmlTask : XmlTaskBase, IPackTask
    {
        public ProductWithVersionXml[] Products { get; private set; }

        public ProductWithVersionPackXmlTask(IEnumerable<ProductWithVersionXml> products)
        {
            Products = (products ?? new List<ProductWithVersionXml>()).ToArray();
        }
    }
}
