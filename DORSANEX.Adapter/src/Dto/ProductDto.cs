/*
 * Holds a product's name and code with a freely settable Id.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.Adapter.Dto
{
    public class ProductDto: IIdContainer
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
    }
}
