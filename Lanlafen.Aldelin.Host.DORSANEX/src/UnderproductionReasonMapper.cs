/*
 * Projects underproduction reason entities into any DTO type that implements
 * IUnderproductionReasonModel, with extra fields tied to the UnderproductionReason owner type. The
 * class and new() constraints let the expression build TDto directly with an object initializer.
 */
using System.Linq.Expressions;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class UnderproductionReasonMapper<TDto> : MapperWithExtraFields<UnderproductionReason, TDto>
  where TDto : class, IUnderproductionReasonModel, IExtraFieldsModel, new()
{
  protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.UnderproductionReason;

  protected override Expression<Func<UnderproductionReason, TDto>> MapExpression =>
    entity => new TDto
    {
      Id = entity.Id,
      Name = entity.Name,
      Color = entity.Color,
      SortOrder = entity.SortOrder
    };

  public UnderproductionReasonMapper(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
  {
  }
}
