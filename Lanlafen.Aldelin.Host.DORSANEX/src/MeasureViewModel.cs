using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class MeasureViewModel : IMeasureModel, IIdContainer
  {
    public long Id { get; set; }

    public string Name { get; set; }

    public MeasureUnitViewModel MainMeasureUnit { get; set; }

    public IEnumerable<MeasureUnitViewModel> MeasureUnits { get; set; }
  }

  /// <summary>
  /// Maps a measure with its main unit and all its units (the main one among them).
  /// </summary>
  public class MeasureMapper<TDto> : MapperBase<Measure, TDto>
    where TDto : class, IMeasureModel, new()
  {
    protected override Expression<Func<Measure, TDto>> MapExpression =>
      entity => new TDto
      {
        Id = entity.Id,
        Name = entity.Name,
        MainMeasureUnit = entity.MainMeasureUnit == null ? null : new MeasureUnitViewModel
        {
          Id = entity.MainMeasureUnit.Id,
          Name = entity.MainMeasureUnit.Name,
          Symbol = entity.MainMeasureUnit.Symbol,
          Ratio = entity.MainMeasureUnit.Ratio,
          MeasureId = entity.Id,
          MeasureName = entity.Name
        },
        MeasureUnits = entity.MeasureUnits.Select(unit => new MeasureUnitViewModel
        {
          Id = unit.Id,
          Name = unit.Name,
          Symbol = unit.Symbol,
          Ratio = unit.Ratio,
          MeasureId = entity.Id,
          MeasureName = entity.Name
        }).ToArray()
      };
  }
}
