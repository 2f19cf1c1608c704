/*
 * Read-side shape of a product type: just its id and name.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ProductTypeBaseViewModel : IIdContainer, IProductTypeModel
  {
    public long Id { get; set; }
    public string Name { get; set; }
  }
}
