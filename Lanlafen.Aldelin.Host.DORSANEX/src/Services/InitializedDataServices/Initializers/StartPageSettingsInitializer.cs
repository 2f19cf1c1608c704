/*
 * Migrates stored start-page settings: every row whose PageType integer is 1 is set to
 * PageType.Operator through a query-based Set and Update. Matching on the int cast finds the old
 * stored value whichever enum member now has it.
 */
using Lanlafen.Orm.Services;
using DORSANEX.Core.DO;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Orm;
using Lanlafen.Orm.BulkOperations;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.InitializedDataServices.Initializers;

[DataInitializer("StartPageSettings")]
public class StartPageSettingsInitializer : IDataInitializer
{
  public void OnInitialize()
  {
    var oldOperatorEnumValue = 1;
    var newOperatorEnumValue = PageType.Operator;
    Orm.Session.Current.Query.All<StartPageSetting>()
      .Where(x => (int)x.PageType == oldOperatorEnumValue)
      .Set(x => x.PageType, x => newOperatorEnumValue)
      .Update();
  }

  public void OnStart()
  {

  }
}
