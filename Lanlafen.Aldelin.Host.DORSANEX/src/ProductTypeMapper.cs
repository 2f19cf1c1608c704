/*
 * Maps product-type entities to any product-type DTO type by copying id and name in an expression
 * tree. Extra fields are left to MapperWithExtraFields under the ProductType owner type.
 */
using System.Linq.Expressions;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ProductTypeMapper<TDto> : MapperWithExtraFields<ReferenceBookOfProductType, TDto>
    where TDto: class, IProductTypeModel, IExtraFieldsModel, new()
  {
    /// <inheritdoc />
    protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.ProductType;

    /// <inheritdoc />
    protected override Expression<System.Func<ReferenceBookOfProductType, TDto>> MapExpression =>
      entity => new TDto
      {
        Id = entity.Id,
        Name = entity.Name
      };

    /// <inheritdoc />
    public ProductTypeMapper(IExtraFieldsService extraFieldsService)
      : base(extraFieldsService)
    {
    }
  }
}
