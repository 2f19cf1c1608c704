/*
 * Seeds the organizational structure when no Enterprise exists: one enterprise, a production site
 * under it and a department under that site, all with localized names, plus a Schedule created in
 * the current session and attached to the enterprise.
 */
using DORSANEX.Core.Localization;
using System.Linq;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[DataInitializer("EnterpriseService")]
public class EnterpriseInitializer : IDataInitializer
{
  private readonly ILocalizationService<LocalizationResources> localizer;


  public EnterpriseInitializer(ILocalizationService<LocalizationResources> localizer)
  {
    this.localizer = localizer;
  }


  public void OnInitialize()
  {
    if (!Query.All<Enterprise>().Any())
    {
      var enterprise = new Enterprise(localizer.Translate("primaryProduction"));
      _ = new DORSANEXDepartment(new Site(enterprise, localizer.Translate("productionSite")), null, localizer.Translate("department"));

      var schedule = new Schedule(Session.Current);
      enterprise.Schedule = schedule;
    }
  }

  public void OnStart()
  {
    /* Пусто */
  }
}
