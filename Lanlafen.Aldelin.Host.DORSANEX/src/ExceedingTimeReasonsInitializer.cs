/*
 * Fills the overtime reasons reference book from the predefined models, but only while it is
 * empty; each model yields one entry with its color and a localized name, and any existing entry
 * blocks the whole seeding.
 */
using System.Linq;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[DataInitializer("ExceedingTimeReasons")]
public class ExceedingTimeReasonsInitializer : IDataInitializer
{
  private void InitializeData()
  {
    if (Query.All<ReferenceBookReasonsOfOvertime>().Any())
    {
      return;
    }
    foreach (var model in PredefinedExceedingTimeReasons.PredefinedModels)
    {
      new ReferenceBookReasonsOfOvertime
      {
        Color = model.Color
      }.SetLocalizableField(x => x.Name, model.Name);
    }
  }

  public void OnInitialize()
  {
    InitializeData();
  }

  public void OnStart()
  {
    /* Пусто */
  }
}
