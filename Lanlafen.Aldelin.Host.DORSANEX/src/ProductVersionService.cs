/*
 * Loads one product version joined with its product and flattens id, version number, product id,
 * name and code into a SimpleProductVersion. An unknown id raises EntityNotFoundException instead
 * of returning null.
 */
using DORSANEX.Core.DO.Exceptions;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProductVersionService
{
  public SimpleProductVersion Get(long id)
  {
    var version = Query
      .All<ProductVersion>()
      .Join(Query.All<ReferenceBookOfProducts>(), v => v.Product, p => p, (v, p) => new SimpleProductVersion
      {
        Id = v.Id,
        VersionNumber = v.VersionNumber,
        ProductId = p.Id,
        ProductName = p.Name,
        Code = p.Code
      })
      .SingleOrDefault(x => x.Id == id);
    return version ?? throw new EntityNotFoundException<ProductVersion>(id);
  }
}
