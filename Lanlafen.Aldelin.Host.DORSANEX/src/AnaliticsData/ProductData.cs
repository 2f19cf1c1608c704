/*
 * Holds a product's code and name, and the technology used to make it.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData
{
    public class ProductData
    {
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string Technology { get; set; }
    }
}
