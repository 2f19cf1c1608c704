using System.Linq.Expressions;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ValueRangeMapper<TDto>(IExtraFieldsService extraFieldsService) : MapperWithExtraFields<ValueRange, TDto>(extraFieldsService)
  where TDto : class, IValueRangeModel, IExtraFieldsModel, new()
{
  protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.ValueRange;

  /// <summary>
  /// The colormap is not projected here, so mapped models keep a null Colormap unless it is set
  /// elsewhere.
  /// </summary>
  protected override Expression<Func<ValueRange, TDto>> MapExpression =>
    entity => new TDto
    {
      Id = entity.Id,
      Name = entity.Name,
      Min = entity.Min,
      Max = entity.Max,
    };
}
