using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security.IdentityProviders;

namespace Lanlafen.Aldelin.Host.Security
{
  /// <summary>
  /// Registers the security menu routes and starts the key, application id and identity providers.
  /// </summary>
  public class SecurityInitializer
  {
    private readonly ISecurityWrapper securityWrapper;
    private readonly ILocalizationService<LocalizationResources> localizer;
    private readonly IUserStore userStore;
    private readonly ISecurityService securityService;
    private readonly SettingValidationRuleFactory settingValidationRuleFactory;
    private readonly SecuritySigningKeyProvider securitySigningKeyProvider;
    private readonly IApplicationUidProvider applicationUidProvider;
    private readonly IdentityProviderService identityProviderService;

    public SecurityInitializer(
      ISecurityWrapper securityWrapper,
      ILocalizationService<LocalizationResources> localizer,
      IUserStore userStore,
      ISecurityService securityService,
      SettingValidationRuleFactory settingValidationRuleFactory,
      SecuritySigningKeyProvider securitySigningKeyProvider,
      IApplicationUidProvider applicationUidProvider,
      IdentityProviderService identityProviderService)
    {
      this.securityWrapper = securityWrapper;
      this.localizer = localizer;
      this.userStore = userStore;
      this.securityService = securityService;
      this.settingValidationRuleFactory = settingValidationRuleFactory;
      this.securitySigningKeyProvider = securitySigningKeyProvider;
      this.applicationUidProvider = applicationUidProvider;
      this.identityProviderService = identityProviderService;
    }

    public void RegisterRoutes(IRouteManager routeManager)
    {
      // Register with pid of permissions for security edit
      string[] securityPids =
      [
        "0734AC4E-345B-47E8-AA3E-F073149F629B",
        "E2F68667-C2B8-4170-B21D-0D235B22D9E4",
        "E545AD2B-9135-43CA-954C-DC0D9EF717E1",
        "0649E601-2AB2-44F9-A325-B5677C13852A",
        "B48AC90E-109F-4743-A0D7-284669403F27",
        "EAA8C80E-DA8C-4B71-81F3-529BC6C72C41",
        "40DA7159-C048-4BDA-8311-C16808D94EE2",
        "c687562E-c743-425f-8168-5bb0945af4b3",
        "3FC17031-080C-4540-BD71-23528555F466"
      ];

      // The security module sits in menu group 6 at place 1 and is flagged as a settings route.
      routeManager.RegisterRoute(new RouteInfo(
        RouteRule.Has(securityPids),
        "security(*details)",
        "modules/security/shell",
        () => localizer.Translate("security"), true)
      {
        Url = "security",
        Css = "fa fa-shield",
        IsModule = true,
        MenuGroup = 6,
        MenuOrder = 1
      });

      // Profile is open to any signed-in user and takes the default group 99.
      routeManager.RegisterRoute(new RouteInfo(
        RouteRule.Authorized,
        "profile(/:filter)",
        "profile/shell",
        () => localizer.Translate("profile"))
      {
        Url = "profile"
      });
    }

    /// <summary>
    /// Providers start in this order: signing key, application id, then identity providers.
    /// </summary>
    public void Start()
    {
      securitySigningKeyProvider.Initialize();
      applicationUidProvider.Initialize();
      identityProviderService.Initialize();
    }
  }
}
