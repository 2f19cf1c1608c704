using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Maps a product type to its Id and Name, without extra fields.
  /// </summary>
  public class ProductTypeBaseMapper : MapperBase<ReferenceBookOfProductType, ProductTypeBaseViewModel>
  {
    protected override Expression<Func<ReferenceBookOfProductType, ProductTypeBaseViewModel>> MapExpression =>
      entity => new ProductTypeBaseViewModel
      {
        Id = entity.Id,
        Name = entity.Name
      };
  }
}
