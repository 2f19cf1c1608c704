/*
 * Wraps SecurityService so that changes to users, groups and permissions also write an entry
 * through ISecurityAuditService. Creates run the change first and log in a finally block, so a
 * create that throws is still recorded, with id 0 if no id came back. Activate, deactivate,
 * delete, membership and permission changes load the target, log it, and only then run the change,
 * so the entry shows the state from before it. Updates hand the change as a delegate to
 * LogUpdateGroup or LogUpdateUser. Subjects named in membership and grant entries are turned into
 * a SID and display name by GetSubject.
 */
using DORSANEX.Audit.Entities;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

internal class SecurityServiceWrapper : ISecurityService
{
    private readonly IUserStore userStore;
    private readonly SecurityService securityService;
    private readonly ISecurityAuditService securityAuditService;
    private readonly ISecurityDataService securityDataService;
    private readonly ILogger<SecurityServiceWrapper> logger;

    public SecurityServiceWrapper(IUserStore userStore, SecurityService securityService, ISecurityAuditService securityAuditService, ISecurityDataService securityDataService, ILogger<SecurityServiceWrapper> logger)
    {
        this.userStore = userStore;
        this.securityService = securityService;
        this.securityAuditService = securityAuditService;
        this.securityDataService = securityDataService;
        this.logger = logger;
    }

    /// <summary>
    /// GetDorsanexUser is called first, so an unknown id fails on its result before any audit or
    /// activation happens.
    /// </summary>
    public void ActivateUser(long userId, bool provisioned = false)
    {
        var user = securityDataService.GetDorsanexUser(userId);
        securityAuditService.Log(ActionType.Activate, ObjectType.User, user.Id,
            user.DisplayName, () => new { }, () => UserObject.Create(user));

        securityService.ActivateUser(userId, provisioned);
    }

    public long CreateGroup(GroupModel model)
    {
        long result = 0;
        Group group = null;
        try
        {
            result = securityService.CreateGroup(model);
            group = securityDataService.GetGroup(result);
        }
        finally
        {
            // This runs on success and on failure; if CreateGroup threw, the entry carries id 0
            // and a null group, and the exception continues after the entry is written.
            securityAuditService.Log(ActionType.Create, ObjectType.Group, result, model.Name, () => new { model }, () => GroupObject.Create(group));
        }

        return result;
    }

    public long CreateUser(UserModel userModel)
    {
        long result = 0;
        DorsanexUser user = null;
        try
        {
            result = securityService.CreateUser(userModel);
            user = securityDataService.GetDorsanexUser(result);
        }
        finally
        {
            // Same pattern as CreateGroup: id 0 and a null user when the create throws.
            securityAuditService.Log(ActionType.Create, ObjectType.User, result, userModel.Name, () => new { model = userModel }, () => UserObject.Create(user));
        }

        return result;
    }

    public User CreateUserNoGroup(string sid, UserModel model = null)
    {
        User result = null;
        DorsanexUser user = null;
        try
        {
            result = securityService.CreateUserNoGroup(sid, model);
            user = securityDataService.GetDorsanexUser(result.Id);
        }
        finally
        {
            // model defaults to null, hence model?.Name, and result?.Id covers a create that threw
            // before result was assigned.
            securityAuditService.Log(ActionType.Create, ObjectType.User, result?.Id ?? 0, model?.Name, () => new { sid, model }, () => UserObject.Create(user));
        }

        return result;
    }

    public void DeactivateUser(long userId, bool provisioned = false)
    {
        // Same order as ActivateUser: lookup, then the entry, then the change.
        var user = securityDataService.GetDorsanexUser(userId);
        securityAuditService.Log(ActionType.Deactivate, ObjectType.User, user.Id,
            user.DisplayName, () => new { }, () => UserObject.Create(user));

        securityService?.DeactivateUser(userId, provisioned);
    }

    public void DropGroup(long id)
    {
        // The group is read and logged before DropGroup runs, so the entry holds its state from
        // before the delete and is written even if the drop then throws.
        var group = securityDataService.GetGroup(id);
        securityAuditService.Log(ActionType.Delete, ObjectType.Group, group.Id, group.DisplayName, () => new { }, () => GroupObject.Create(group));
        securityService.DropGroup(id);
    }

    public void DropUser(long userId)
    {
        // Same order as DropGroup.
        var user = securityDataService.GetDorsanexUser(userId);
        securityAuditService.Log(ActionType.Delete, ObjectType.User, user.Id,
            user.DisplayName, () => new { }, () => UserObject.Create(user));
        securityService.DropUser(userId);
    }

    public void Exclude(Subject subject, Group group)
    {
        // Membership changes are logged against the group; the subject, whether user or group,
        // appears only in the payload.
        securityAuditService.Log(ActionType.MembershipRemove, ObjectType.Group, group.Id,
            group.Name, () => new { subject = GetSubject(subject.SID) }, () => GroupObject.Create(group));
        securityService.Exclude(subject, group);
    }

    public void Include(Subject subject, Group group)
    {
        securityAuditService.Log(ActionType.MembershipAdd, ObjectType.Group, group.Id,
            group.Name, () => new { subject = GetSubject(subject.SID) }, () => GroupObject.Create(group));
        securityService.Include(subject, group);
    }

    public void Grant(SubjectPermission permission, Subject[] subjects)
    {
        // The payload lists each subject resolved through GetSubject, and the audited object is
        // the permission.
        securityAuditService.Log(ActionType.PermissionGrant, ObjectType.Permission, permission.Id,
            permission.Name, () => new { subjects = subjects.Select(x => GetSubject(x.SID)).ToArray() }, () => PermissionObject.Create(permission));
        securityService.Grant(permission, subjects);
    }

    public void Grant(string permissionId, params string[] sids)
    {
        // The permission is fetched only to fill the entry's id, name and object; the grant itself
        // still goes through with the string id and SIDs.
        var permission = securityDataService.GetPermission(permissionId);
        securityAuditService.Log(ActionType.PermissionGrant, ObjectType.Permission, permission.Id,
            permission.Name, () => new { subjects = sids.Select(x => GetSubject(x)).ToArray() }, () => PermissionObject.Create(permission));
        securityService.Grant(permissionId, sids);
    }

    public void Revoke(string permissionId, string subjectId)
    {
        var permission = securityDataService.GetPermission(permissionId);
        securityAuditService.Log(ActionType.PermissionRevoke, ObjectType.Permission, permission.Id,
            permission.Name, () => new { subject = GetSubject(subjectId) }, () => PermissionObject.Create(permission));
        securityService.Revoke(permissionId, subjectId);
    }

    public long UpdateGroup(GroupModel model, bool provisioned = false)
    {
        // The change is passed as a delegate along with the group id, the payload and the data
        // service, and the long from LogUpdateGroup is returned as is.
        return securityAuditService.LogUpdateGroup(
            () => securityService.UpdateGroup(model, provisioned), model.Id, new { model }, securityDataService);
    }

    public long UpdateUser(UserModel dorsanexUser, bool provisioned = false)
    {
        return securityAuditService.LogUpdateUser(
            () => securityService.UpdateUser(dorsanexUser, provisioned), dorsanexUser.Id, new { model = dorsanexUser }, securityDataService);
    }

    public void UpdatePassword(long loginId, string password)
    {
        // The user id comes from the login record and is null when the login or its user is
        // missing; only loginId goes into the payload, never the password.
        securityAuditService.LogUpdateUser(
            () => securityService.UpdatePassword(loginId, password), securityDataService.GetUserLogin(loginId)?.User?.Id, new { loginId }, securityDataService);
    }

    public void UpdateLogin(long loginId, string newLogin)
    {
        // Same as UpdatePassword, and the new login name is also left out of the payload.
        securityAuditService.LogUpdateUser(
            () => securityService.UpdateLogin(loginId, newLogin), securityDataService.GetUserLogin(loginId)?.User?.Id, new { loginId }, securityDataService);
    }

    /// <summary>
    /// From here on, every public method passes straight to SecurityService with no audit entry,
    /// SetUserLanguage and the user-extension writes included.
    /// </summary>
    public LoginOptions GetLoginOptions()
    {
        return securityService.GetLoginOptions();
    }

    public long EnsureSecretPermission(SecurityServiceSettingsContext permission, string value, SecurityServiceGroupContext group)
    {
        return securityService.EnsureSecretPermission(permission, value, group);
    }

    public long EnsureSubjectPermission(SecurityServiceSettingsContext permission, SecurityServiceGroupContext group, string[] sids)
    {
        return securityService.EnsureSubjectPermission(permission, group, sids);
    }

    public long EnsureSystemPermission<T>(SecurityServiceSettingsContext permission, T value, SecurityServiceGroupContext group)
    {
        return securityService.EnsureSystemPermission(permission, value, group);
    }

    public string GetAuthorizedUserSID(OperatorLoginModel model, bool validateExpiration = false)
    {
        return securityService.GetAuthorizedUserSID(model, validateExpiration);
    }

    public string GetAuthorizedUserSID(BarcodeAuthModel model)
    {
        return securityService.GetAuthorizedUserSID(model);
    }

    public string GetAuthorizedUserSID(LoginModel model, bool validateExpiration = false)
    {
        return securityService.GetAuthorizedUserSID(model, validateExpiration);
    }

    public FormLogin GetFormLoginByLoginName(string login)
    {
        return securityService.GetFormLoginByLoginName(login);
    }

    public PermissionGroup GetOrCreatePermissionGroup(SecurityServiceGroupContext group)
    {
        return securityService.GetOrCreatePermissionGroup(group);
    }

    public bool IsUserAllowedToLogin(string userSid, out string error)
    {
        return securityService.IsUserAllowedToLogin(userSid, out error);
    }

    public bool IsPasswordWrong(long loginId, string oldPassword)
    {
        return securityService.IsPasswordWrong(loginId, oldPassword);
    }

    public void SetUserLanguage(long id, string language)
    {
        securityService.SetUserLanguage(id, language);
    }

    /// <summary>
    /// Tries the SID as a user, then as a group, and any exception in either lookup just moves on
    /// to the next. Example: for a group's SID the user lookup throws or returns null (then
    /// DisplayName throws), "Subject is not User" is logged at debug, and the group's name is
    /// returned. A SID that matches neither yields an empty display name and a warning.
    /// </summary>
    private object GetSubject(string subjectSID)
    {
        try
        {
            var user = userStore.GetUserInfoBySid(subjectSID, includeDeleted: false, externalSession: null);
            return new { subjectSID, displayName = user.DisplayName };
        }
        catch
        {
            logger.LogDebug("Subject is not User");
        }

        try
        {
            // Single throws on zero or on several matches, and both cases end in the catch below.
            var group = Query.All<Group>().Single(x => x.SID == subjectSID);
            return new { subjectSID, displayName = group.Name };
        }
        catch
        {
            logger.LogDebug("Subject is not Group");
        }

        logger.LogWarning("Subject with SID '{SubjectSID}' is not User or Group", subjectSID);
        return new { subjectSID, displayName = "" };
    }

    public void CreateUserExtension(IdentityProvider identityProvider, User user, DateTimeOffset created, string userName, string externalIdentifier, DateTimeOffset lastModified)
    {
        securityService.CreateUserExtension(identityProvider, user, created, userName, externalIdentifier, lastModified);
    }

    public void UpdateUserExtension(long userId, string userName, string externalIdentifier, DateTimeOffset lastModified)
    {
        securityService.UpdateUserExtension(userId, userName, externalIdentifier, lastModified);
    }

    public User GetUserByExtension(string userObjectId)
    {
        return securityService.GetUserByExtension(userObjectId);
    }

    public UserInfo EnsureSystemUserExist()
    {
        return securityService.EnsureSystemUserExist();
    }
}
