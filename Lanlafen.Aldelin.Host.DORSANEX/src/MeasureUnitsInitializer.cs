/*
 * Seeds measures and their units from predefined models when no Measure exists yet. Each measure
 * gets a main unit, which is both referenced as MainMeasureUnit and added to MeasureUnits,
 * followed by the model's other units. A model with a main unit and two others ends with three
 * entries in MeasureUnits, each with its own Ratio, localized name and symbol.
 */
using System.Linq;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[DataInitializer("MeasureUnits")]
public class MeasureUnitsInitializer : IDataInitializer
{
  public void OnInitialize()
  {
    if (Query.All<Measure>().Any())
    {
      return;
    }

    foreach (var measureModel in PredefinedMeasureUnits.PredefinedModels)
    {
      var measure = new Measure().SetLocalizableField(x => x.Name, measureModel.Name);
      var mainMeasureUnit = new MeasureUnit(measure)
      {
        Ratio = measureModel.Main.Ratio
      }.SetLocalizableField(x => x.Name, measureModel.Main.Name).SetLocalizableField(x => x.Symbol, measureModel.Main.Symbol);
      measure.MainMeasureUnit = mainMeasureUnit;
      measure.MeasureUnits.Add(mainMeasureUnit);

      foreach (var unit in measureModel.Units)
      {
        var measureUnit = new MeasureUnit(measure) {Ratio = unit.Ratio}
          .SetLocalizableField(x => x.Name, unit.Name).SetLocalizableField(x => x.Symbol, unit.Symbol);
        measure.MeasureUnits.Add(measureUnit);
      }
    }
  }

  public void OnStart()
  {
    /* Пусто */
  }
}
