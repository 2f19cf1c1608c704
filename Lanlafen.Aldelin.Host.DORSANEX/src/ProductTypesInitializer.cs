/*
 * Seeds the product type reference book with one entry per predefined model, each with a localized
 * name, but only while the book is empty; any existing entry skips the whole seeding.
 */
using System.Linq;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[DataInitializer("ProductTypes")]
public class ProductTypesInitializer : IDataInitializer
{
  private void InitializeData()
  {
    if (Query.All<ReferenceBookOfProductType>().Any())
    {
      return;
    }

    foreach (var model in PredefinedProductTypes.PredefinedModels)
    {
      new ReferenceBookOfProductType().SetLocalizableField(x => x.Name, model.Name);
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
