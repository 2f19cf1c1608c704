using System.Linq.Expressions;
using Lanlafen.DORSANEX.Host.Contracts;
using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ValueRangeMapper<TDto>(IExtraFieldsService extraFieldsService) : MapperWithExtraFields<ValueRange, TDto>(extraFieldsService)
  where TDto : class, IValueRangeModel, IExtraFieldsModel, new()
{
  protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.ValueRange;

  /// <summary>
  /// The colormap is read back from the JSON text the factory stores (null when none is stored).
  /// </summary>
  protected override Expression<Func<ValueRange, TDto>> MapExpression =>
    entity => new TDto
    {
      Id = entity.Id,
      Name = entity.Name,
      Colormap = entity.Colormap == null ? null : JsonConvert.DeserializeObject<ValueRangeColormapModel>(entity.Colormap),
      Min = entity.Min,
      Max = entity.Max,
    };
}
