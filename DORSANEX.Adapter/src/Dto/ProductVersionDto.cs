/*
 * Names one version of a product and links to its ProductDto.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.Adapter.Dto
{
    public class ProductVersionDto: IIdContainer
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public ProductDto Product { get; set; }
    }
}
