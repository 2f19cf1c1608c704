using System;
using System.Linq.Expressions;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Unit of a measure with the measure it belongs to.
  /// </summary>
  public class MeasureUnitViewModel : IIdContainer, IMeasureUnitModel
  {
    public long Id { get; set; }

    public string Name { get; set; }

    public string Symbol { get; set; }

    public decimal Ratio { get; set; }

    public long MeasureId { get; set; }

    public string MeasureName { get; set; }
  }

  /// <summary>
  /// Maps a measure unit together with the id and name of its measure.
  /// </summary>
  public class MeasureUnitMapper<TDto> : MapperBase<MeasureUnit, TDto>
    where TDto : class, IMeasureUnitModel, new()
  {
    protected override Expression<Func<MeasureUnit, TDto>> MapExpression =>
      entity => new TDto
      {
        Id = entity.Id,
        Name = entity.Name,
        Symbol = entity.Symbol,
        Ratio = entity.Ratio,
        MeasureId = entity.Measure.Id,
        MeasureName = entity.Measure.Name
      };
  }
}
