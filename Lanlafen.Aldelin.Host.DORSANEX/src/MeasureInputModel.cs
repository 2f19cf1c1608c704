using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class MeasureInputModel : IMeasureInputModel
  {
    public long Id { get; set; }

    public string Name { get; set; }

    public MeasureUnitInputModel[] MeasureUnits { get; set; }
  }

  public class MeasureUnitInputModel : IMeasureUnitInputModel
  {
    public long Id { get; set; }

    public string Name { get; set; }

    public string Symbol { get; set; }

    public decimal Ratio { get; set; }

    public bool IsMain { get; set; }

    public long MeasureId { get; set; }
  }

  /// <summary>
  /// Creates and updates a measure with its units: the input carries the whole unit list, so units
  /// with Id 0 are added, the others updated, and units not in the list removed; the unit marked
  /// IsMain becomes the measure's main unit.
  /// </summary>
  public class MeasureFactory<TDto> : EntityFactoryBase<Measure, TDto>
    where TDto : IMeasureInputModel
  {
    protected override Measure ConstructEntity(TDto dto) => new Measure();

    protected override void InternalUpdate(Measure entity, TDto dto, bool isCreation)
    {
      entity.Name = dto.Name;

      var units = dto.MeasureUnits ?? new MeasureUnitInputModel[0];
      foreach (var unit in entity.MeasureUnits.Where(x => units.All(u => u.Id != x.Id)).ToArray())
      {
        if (entity.MainMeasureUnit == unit)
          entity.MainMeasureUnit = null;
        unit.Remove();
      }

      foreach (var unitModel in units)
      {
        var unit = unitModel.Id == 0 ? null : entity.MeasureUnits.FirstOrDefault(x => x.Id == unitModel.Id);
        if (unit == null)
        {
          unit = new MeasureUnit(entity);
          entity.MeasureUnits.Add(unit);
        }

        unit.Name = unitModel.Name;
        unit.Symbol = unitModel.Symbol;
        unit.Ratio = unitModel.Ratio;
        if (unitModel.IsMain)
          entity.MainMeasureUnit = unit;
      }
    }

    public MeasureFactory(IDatabaseContext databaseContext)
      : base(databaseContext)
    {
    }
  }
}
