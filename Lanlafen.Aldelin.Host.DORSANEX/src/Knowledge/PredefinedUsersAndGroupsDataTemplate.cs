/*
 * Creates the predefined groups and users on an empty database during a host upgrade, running only
 * when no Group exists yet. Services come from the current upgrade context's service provider when
 * the template is constructed.
 */
using System.Linq;
using DORSANEX.Core.Localization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge;

public class PredefinedUsersAndGroupsDataTemplate : PredefinedDataTemplate
{
  private readonly PredefinedDataService predefinedDataService;
  private readonly ISecurityService securityService;
  private readonly ILocalizationService localizer;

  public override PredefinedTemplateType TemplateType => PredefinedTemplateType.UsersPath;

  public override void Execute(ServerManager serverManager)
  {
    // Any existing group counts as an already seeded base, so reruns add nothing.
    if (Query.All<Group>().Any())
      return;
    // The system user must exist before the predefined groups and users are created.
    securityService.EnsureSystemUserExist();
    predefinedDataService.CreatePredefinedGroupsAndUsersForEmptyBase(localizer);
  }

  public PredefinedUsersAndGroupsDataTemplate()
  {
    predefinedDataService = HostUpgradeScope.CurrentUpgradeContext.ServiceProvider.GetRequiredService<PredefinedDataService>();
    securityService = HostUpgradeScope.CurrentUpgradeContext.ServiceProvider.GetRequiredService<ISecurityService>();
    localizer = HostUpgradeScope.CurrentUpgradeContext.ServiceProvider.GetRequiredService<ILocalizationService<LocalizationResources>>();
  }
}
