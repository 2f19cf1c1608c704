/*
 * Seeds and wires the security module. EnsureGroupsAndAdministrator creates the Administrators and
 * Users groups and the built-in administrator when they are missing. EnsureSubjectPermission runs
 * it first and then, through chained AddGroup calls on the security wrapper, registers four
 * groups: sign-in methods, password rules, directory connection and security permissions.
 * RegisterRoutes adds the security module and profile routes to a route manager, guarded by
 * RouteRule checks, and Start initializes the signing key, application id and identity provider
 * services. Labels are passed as functions over the localizer rather than as fixed text.
 */
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using Microsoft.AspNetCore.Identity;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security.IdentityProviders;

namespace Lanlafen.Aldelin.Host.Security
{
  public class SecurityInitializer
  {
    /// <summary>
    /// The wrapper, localizer and security service serve seeding and routes; the signing key,
    /// application id and identity provider services are used only by Start.
    /// </summary>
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

    /// <summary>
    /// Ensures the Administrators and Users groups and the built-in administrator; the host calls it
    /// before its data initializers too, as these grant the Administrators permissions.
    /// </summary>
    public void EnsureGroupsAndAdministrator()
    {
      // SingleOrDefault throws if two groups share the Administrators SID; when there is none, a
      // new group is made whose Name is translated once, at creation.
      if (Query.All<Group>().SingleOrDefault(g => g.SID == Group.Administrators) == null)
      {
        new Group(Group.Administrators)
        {
          Name = localizer.Translate("administratorsGroupName")
        };
      }

      if (Query.All<Group>().SingleOrDefault(g => g.SID == Group.Users) == null)
      {
        new Group(Group.Users)
        {
          // Same pattern for the Users group, which DefaultGroupsFroNewUser later names for new
          // users.
          Name = localizer.Translate("usersGroupName")
        };
      }

      // The built-in administrator, in the Administrators group, with the form login "admin" whose
      // first password "admin" must be changed (api/Account/changePassword) before it signs in.
      if (!Query.All<User>().Any(u => u.SID == User.Administrator))
      {
        // The display name is translated from SecurityResources.AdministratorName once, when the
        // user is made.
        var administrator = securityService.CreateUserNoGroup(User.Administrator, new UserModel { DisplayName = localizer.Translate(SecurityResources.AdministratorName) });
        // HashPassword takes the user name first and the password second; the hash is salted, so
        // its text differs on each run while "admin" still verifies against it.
        administrator.Logins.Add(new FormLogin("admin") { NeverExpired = true, PasswordMustBeChanged = true, Password = new PasswordHasher<string>().HashPassword("admin", "admin") });
        // Single needs exactly one Administrators group; the first check above creates it when
        // missing, so that check has to run before this one.
        securityService.Include(administrator, Query.All<Group>().Single(g => g.SID == Group.Administrators));
      }
    }

    /// <summary>
    /// Ensures the groups and the built-in administrator, and registers the sign-in, password and
    /// directory settings and the security permissions with their defaults; what is already stored
    /// keeps its value and its grants. Runs inside the caller's session and transaction.
    /// </summary>
    public void EnsureSubjectPermission()
    {
      // Runs first so that the groups exist when the default permissions below refer to them by
      // SID.
      EnsureGroupsAndAdministrator();

      // Forms sign-in is on by default, so a new system can be entered with a login and password.
      securityWrapper.AddGroup("8E9ACF08-9279-475D-BEBA-A4A02E5F816C",
          () => localizer.Translate("menuGroupEntrance"))
        .AddSettingsDefaultValue(SystemPermission.FormsAuthenticationEnabled,
          () => localizer.Translate("formsAuthenticationEnabled"), true)
        .AddSettingsDefaultValue(SystemPermission.WindowsAuthenticationEnabled,
          () => localizer.Translate("windowsAuthenticationEnabled"), false)
        .AddSettingsDefaultValue(SystemPermission.BarcodeAuthEnabled,
          () => localizer.Translate("barcodeAuthEnabled"), false)
        .AddSettingsDefaultValue(SystemPermission.LoginMinLength,
          () => localizer.Translate("loginMinLength"), 0L);

      // Zero length and zero days switch the length and age checks off.
      securityWrapper.AddGroup("9E7DE2A5-09E9-4047-BB91-077FD2A5296C",
          () => localizer.Translate("menuGroupPasswords"))
        .AddSettingsDefaultValue(SystemPermission.PasswordMinLength,
          () => localizer.Translate("passwordMinLength"), 0L)
        .AddSettingsDefaultValue(SystemPermission.PasswordNumsRequered,
          () => localizer.Translate("passwordNumsRequered"), false)
        .AddSettingsDefaultValue(SystemPermission.PasswordLowerCaseRequered,
          () => localizer.Translate("passwordLowerCaseRequered"), false)
        .AddSettingsDefaultValue(SystemPermission.PasswordUpperCaseRequered,
          () => localizer.Translate("passwordUpperCaseRequered"), false)
        .AddSettingsDefaultValue(SystemPermission.PasswordOtherRequered,
          () => localizer.Translate("passwordOtherRequered"), false)
        .AddSettingsDefaultValue(SystemPermission.PasswordExpiredAt,
          () => localizer.Translate("passwordExpiredAt"), 0L);

      // The directory settings default to empty text or off; only the password goes through
      // AddSettingsSecretValue, and the "activeDirectory" key titles both the group and its first
      // setting.
      securityWrapper.AddGroup("2CC28AD7-221E-4234-BA20-4D13E8325F23",
          () => localizer.Translate("activeDirectory"))
        .AddSettingsDefaultValue(SystemPermission.ActiveDirectory,
          () => localizer.Translate("activeDirectory"), string.Empty)
        .AddSettingsDefaultValue(SystemPermission.ActiveDirectoryServer,
          () => localizer.Translate("activeDirectoryServer"), string.Empty)
        .AddSettingsDefaultValue(SystemPermission.ActiveDirectoryUser,
          () => localizer.Translate("activeDirectoryUser"), string.Empty)
        .AddSettingsSecretValue(SystemPermission.ActiveDirectoryPassword,
          () => localizer.Translate("activeDirectoryPassword"), string.Empty)
        .AddSettingsDefaultValue(SystemPermission.ActiveDirectoryUseSSL,
          () => localizer.Translate("activeDirectoryUseSSL"), false);

      // The security permissions go to the Administrators group; new users join the groups that
      // hold DefaultGroupsFroNewUser, the Users group at first.
      securityWrapper.AddGroup("3E348DF6-BE92-4114-8E8F-6EE1F81E58DC",
          () => localizer.Translate("menuGroupSecurity"))
        .AddDefaultPermission(SubjectPermission.ViewSecurity,
          () => localizer.Translate("viewSecurity"), Group.Administrators)
        .AddDefaultPermission(SubjectPermission.CreateUser,
          () => localizer.Translate("createUser"), Group.Administrators)
        .AddDefaultPermission(SubjectPermission.EditUser,
          () => localizer.Translate("editUser"), Group.Administrators)
        .AddDefaultPermission(SubjectPermission.DropUser,
          () => localizer.Translate("dropUser"), Group.Administrators)
        .AddDefaultPermission(SubjectPermission.CreateGroup,
          () => localizer.Translate("createGroup"), Group.Administrators)
        .AddDefaultPermission(SubjectPermission.EditGroup,
          () => localizer.Translate("editGroup"), Group.Administrators)
        .AddDefaultPermission(SubjectPermission.DropGroup,
          () => localizer.Translate("dropGroup"), Group.Administrators)
        .AddDefaultPermission(SubjectPermission.GrantRevoke,
          () => localizer.Translate("grantRevoke"), Group.Administrators)
        .AddDefaultPermission(SubjectPermission.Inheritance,
          () => localizer.Translate("inheritance"), Group.Administrators)
        .AddDefaultPermission(SubjectPermission.SetUserPassword,
          () => localizer.Translate("setUserPassword"), Group.Administrators)
        .AddDefaultPermission(SubjectPermission.DefaultGroupsFroNewUser,
          () => localizer.Translate("defaultGroupsForNewUser"), Group.Users);
    }

    /// <summary>
    /// Adds two routes; with group 6 and order 1 the security route sorts as 601, ahead of the
    /// profile route, which keeps group 99 and order 0 and sorts as 9900.
    /// </summary>
    public void RegisterRoutes(IRouteManager routeManager)
    {
      // Register with pid of permissions for security edit
      string[] securityPids =
      [
        SubjectPermission.ViewSecurity,
        SubjectPermission.CreateUser,
        SubjectPermission.CreateGroup,
        SubjectPermission.EditUser,
        SubjectPermission.EditGroup,
        SubjectPermission.DropUser,
        SubjectPermission.DropGroup,
        SubjectPermission.GrantRevoke,
        SubjectPermission.Inheritance
      ];

      // RouteRule.Has lets a user through who holds any one of these pids; SetUserPassword and
      // DefaultGroupsFroNewUser are not in the list, so holding only those does not open the
      // route.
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

      // Authorized accepts any non-null subject, so every signed-in user gets the profile route
      // without any permission, and isSettings stays false.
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
    /// Initializes the signing key provider, the application id provider and the identity provider
    /// service, in that order; the seeding and route methods do not use these three.
    /// </summary>
    public void Start()
    {
      securitySigningKeyProvider.Initialize();
      applicationUidProvider.Initialize();
      identityProviderService.Initialize();
    }
  }
}
