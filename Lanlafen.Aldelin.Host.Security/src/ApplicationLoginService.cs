/*
 * Links each application's login record to a security user whose SID is the application's Guid in
 * string form, and keeps a permission group keyed by that same Guid. Adding or updating a login
 * creates the user on demand under a lock. Deleting a login detaches its user and unregisters the
 * group when no other login references that user. Security tokens resolve back to the login's
 * user, and the user store is invalidated for a SID after a login's user changes.
 */
using DORSANEX.Core.Localization;
using System.Linq.Expressions;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security
{
  /// <inheritdoc cref="IApplicationLoginService" />
  public class ApplicationLoginService : IApplicationLoginService
  {
    /// <summary>
    /// Serializes the look-up-then-create in GetOrAddUser within this instance, so two concurrent
    /// calls for the same Guid do not both create a user.
    /// </summary>
    private readonly object simpleLock = new();
    private readonly IUserStore userStore;
    private readonly ISecurityService securityService;
    private readonly ISecurityWrapper securityInitializer;
    private readonly ILocalizationService localizer;

    /// <summary>
    /// Single throws InvalidOperationException when no login, or more than one login, has this
    /// application id, so every caller requires exactly one record.
    /// </summary>
    private ApplicationLogin GetLoginForApplication(long applicationId)
    {
      var existedLogin = Query.All<ApplicationLogin>()
        .Single(x => x.ApplicationId == applicationId);
      return existedLogin;
    }

    /// <summary>
    /// True when no other login references the user; the login passed in is excluded so it does not
    /// count itself.
    /// </summary>
    private bool IsSingleLoginForUser(Login login, User user)
    {
      return !Query.All<Login>()
        .Where(x => x.User == user && x != login)
        .Any();
    }

    private bool TryGetUser(Guid applicationGuid, out User user)
    {
      // The SID is Guid.ToString() in its default hyphenated form; DeleteLoginForApplication and
      // UpdateApplicationPermissions parse it back into the same Guid.
      string applicationGuidSid = applicationGuid.ToString();
      return userStore.TryGetUserBySid(applicationGuidSid, out user, false);
    }

    private User GetOrAddUser(Guid applicationGuid, UserModel userModel)
    {
      User user;
      lock(simpleLock) {
        if (!TryGetUser(applicationGuid, out user)) {
          string applicationGuidSid = applicationGuid.ToString();
          user = securityService.CreateUserNoGroup(applicationGuidSid, userModel);
        }
      }
      return user;
    }

    /// <inheritdoc />
    public void HideApplicationPermissions(Guid applicationGuid)
    {
      // The Guid matched here is the one UpdateApplicationPermissions uses when it creates the
      // group; nothing happens when no such group exists.
      var securityGroup = securityInitializer.GetGroups().FirstOrDefault(gr => gr.Guid == applicationGuid);
      if (securityGroup != null) {
        securityInitializer.UnregisterGroup(securityGroup);
      }
    }

    /// <summary>
    /// Maps the descriptor's type, name and description onto the user's name, surname and display
    /// name.
    /// </summary>
    private UserModel BuildUserModel(ApplicationDescriptor descriptor)
    {
      return new UserModel
      {
        Name = descriptor.ApplicationType,
        Surname = descriptor.ApplicationName,
        DisplayName = descriptor.ApplicationDescription
      };
    }

    /// <inheritdoc />
    public UserInfo GetUserByApplicationSecurityToken(Guid token)
    {
      // Logins without a user are excluded, so a token on such a login throws
      // InvalidApplicationSecurityTokenException; SingleOrDefault also throws if several logins
      // carry the token.
      var login = Query.All<ApplicationLogin>()
        .Where(x => x.User != null)
        .Where(x => x.ApplicationSecurityToken == token)
        .SingleOrDefault();
      if (login == null)
        throw new InvalidApplicationSecurityTokenException();

      return new UserInfo(login.User);
    }

    /// <inheritdoc />
    public void DeleteLoginForApplication(long applicationId)
    {
      ApplicationLogin? existedLogin = Query.All<ApplicationLogin>()
        .SingleOrDefault(x => x.ApplicationId == applicationId);
      if (existedLogin == null)
        return;

      User? user = existedLogin.User;
      existedLogin.User = null;
      // Permissions are hidden only when this was the user's last login, so a user shared by
      // several applications keeps its group until the last login is deleted.
      if (user != null
          && IsSingleLoginForUser(existedLogin, user))
      {
        Guid applicationGuid =  new Guid(user.SID);
        HideApplicationPermissions(applicationGuid);
      }
      existedLogin.Remove();
      if (user != null)
        userStore.Invalidate(user.SID);
    }

    /// <inheritdoc />
    public void UpdateLoginForApplication(ApplicationDescriptor descriptor)
    {
      ApplicationLogin existedLogin = GetLoginForApplication(descriptor.ApplicationId);
      // Only a login still lacking a user gets one, for example one added with an empty
      // application Guid; an existing user is left unchanged.
      if (existedLogin.User == null)
      {
       UserModel userModel = BuildUserModel(descriptor);
       existedLogin.User = GetOrAddUser(descriptor.ApplicationGuid, userModel);
       userStore.Invalidate(existedLogin.User.SID);
      }
    }

    /// <inheritdoc />
    public Guid BuildNewSecurityTokenForApplication(long applicationId)
    {
      ApplicationLogin existedLogin = GetLoginForApplication(applicationId);
      // Replacing the token makes the previous one stop resolving in
      // GetUserByApplicationSecurityToken.
      existedLogin.ApplicationSecurityToken = Guid.NewGuid();

      return existedLogin.ApplicationSecurityToken;
    }

    /// <inheritdoc />
    public void UpdateApplicationPermissions(long applicationId, string displayName, IEnumerable<ApplicationPermissionDescriptor> permissions)
    {
      var login = GetLoginForApplication(applicationId);
      var user = login.User;

      var settingsKey = Guid.Parse(user.SID);
      
      var securityGroup = securityInitializer.GetGroups().FirstOrDefault(gr => gr.Guid == settingsKey)
          ?? securityInitializer.AddGroup(settingsKey.ToString(), () => displayName);

      foreach (var permission in permissions)
      {        
        // A default permission is added only when the group lacks this key, so repeated calls do
        // not duplicate entries, while Grant to Administrators still runs for every permission.
        var permissionContext = securityGroup.Permissions.FirstOrDefault(p => p.PermissionId == permission.Key);
        if (permissionContext == null)
        {
          // The display name is translated lazily; each foreach iteration has its own variable, so
          // every lambda captures its own permission.
          securityGroup.AddDefaultPermission(permission.Key, () => localizer.Translate(permission.DisplayName), new[] { Group.Administrators });
        }
        securityService.Grant(permission.Key, new[] { Group.Administrators });
      }
    }

    /// <inheritdoc />
    public void AddApplicationLogin(ApplicationDescriptor descriptor)
    {
      // With an empty application Guid no user is created, and the login stays without one until
      // UpdateLoginForApplication supplies it.
      if (descriptor.ApplicationGuid != Guid.Empty)
      {
        UserModel userModel = BuildUserModel(descriptor);
        var user = GetOrAddUser(descriptor.ApplicationGuid, userModel);
        new ApplicationLogin(descriptor.ApplicationId, user);
        userStore.Invalidate(user.SID);
      }
      else
      {
        new ApplicationLogin(descriptor.ApplicationId);
      }
    }

    public ApplicationLoginService(IUserStore userStore, ISecurityService securityService, ISecurityWrapper securityInitializer, ILocalizationService localizer)
    {
      this.userStore = userStore;
      this.securityService = securityService;
      this.securityInitializer = securityInitializer;
      this.localizer = localizer;
    }
  }
}
