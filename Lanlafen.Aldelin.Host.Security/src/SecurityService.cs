/*
 * Authenticates operators by username and password or by barcode against stored password hashes,
 * and manages users, groups, grants and permission definitions. Each login path first checks its
 * on/off system permission, then verifies the hash, then asks IsUserAllowedToLogin, and rewrites
 * the stored hash when the hasher reports SuccessRehashNeeded. Grant, revoke, membership and
 * user-state changes edit entities fetched through Query, then invalidate the user store, and most
 * also clear the permission cache, so later reads see the change. The Ensure*Permission methods
 * create a permission only when its PID is absent, and on every call they align its group and name
 * with the given contexts. Users and groups that carry an Extension only accept some edits when
 * the caller passes provisioned = true.
 */
namespace Lanlafen.Aldelin.Host.Security
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using global::DORSANEX.Core.Localization;
    using Microsoft.AspNetCore.Identity;
    using Microsoft.IdentityModel.Tokens;
    using Lanlafen.Orm;
    using Lanlafen.DORSANEX.Host.Contracts;
    using Lanlafen.Aldelin.Host.Base;


    public class SecurityService : ISecurityService
    {
        /// <summary>
        /// Cached user data; every method that changes a user, membership or grant calls Invalidate
        /// on it, for one SID or for all users.
        /// </summary>
        private readonly IUserStore userStore;
        private readonly IUserFactory userFactory;
        private readonly IPermissionService permissionService;
        private readonly ILocalizationService<LocalizationResources> localizer;
        private readonly ISecurityPermissionService securityPermissionService;
        /// <summary>
        /// Runs the user lookup in the public IsUserAllowedToLogin inside a system session.
        /// </summary>
        private readonly ISystemSessionExecutor systemSessionExecutor;

        public SecurityService(
            IUserStore userStore,
            IUserFactory userFactory,
            IPermissionService permissionService,
            ILocalizationService<LocalizationResources> localizer,
            ISecurityPermissionService securityPermissionService,
            ISystemSessionExecutor systemSessionExecutor)
        {
            this.userStore = userStore;
            this.userFactory = userFactory;
            this.permissionService = permissionService;
            this.localizer = localizer;
            this.securityPermissionService = securityPermissionService;
            this.systemSessionExecutor = systemSessionExecutor;
        }

        /// <summary>
        /// A user counts as provisioned once a UserExtension is attached, as CreateUserExtension
        /// does. ActivateUser and DeactivateUser then refuse changes unless the caller passes
        /// provisioned = true.
        /// </summary>
        static bool IsProvisioned(User user)
        {
            return user.Extension != null;
        }

        public void SetUserLanguage(long userId, string language)
        {
            var user = this.userStore.GetUser<User>(userId, false);
            user.Language = language;
            // Drops the cached entry for this SID so the next read picks up the new language.
            this.userStore.Invalidate(user.SID);
        }

        public string GetAuthorizedUserSID(OperatorLoginModel model, bool validateExpiration = false)
        {
            // Tries the username/password form first, then barcode. validateExpiration only
            // reaches the username/password path, and a model that is neither is rejected with
            // accessDenied.
            if (model.TryCastToLoginModel(out var loginModel))
            {
                return this.GetAuthorizedUserSID(loginModel, validateExpiration);
            }
            else if (model.TryCastToBarcodeModel(out var barcodeModel))
            {
                return this.GetAuthorizedUserSID(barcodeModel);
            }
            else
            {
                throw new System.Security.SecurityException(localizer.Translate("accessDenied"));
            }
        }

        public string GetAuthorizedUserSID(BarcodeAuthModel model)
        {
            if (!this.permissionService.GetValue<bool>(SystemPermission.BarcodeAuthEnabled))
            {
                throw new System.Security.SecurityException(localizer.Translate("strBarcodeAuthDisabled"));
            }

            // Each stored barcode is a hash, so it cannot be looked up by value. Every row is
            // loaded and the input is verified against them one by one until the first match.
            var hasher = new PasswordHasher<string>(null);
            var barcodes = Query.All<BarcodeLogin>()
                                .Select(barcodeLogin => new { barcodeLogin.Id, barcodeLogin.Barcode, barcodeLogin.ProviderName, UserSID = barcodeLogin.User.SID })
                                .ToArray();
            foreach (var barcode in barcodes)
            {
                var result = hasher.VerifyHashedPassword(barcode.ProviderName, barcode.Barcode, model.Barcode);
                // Success and SuccessRehashNeeded both count as a match. If two users' barcodes
                // would verify, the one enumerated first wins.
                if (result != PasswordVerificationResult.Failed)
                {
                    // Runs only after a hash matches, so a deactivated user's barcode fails with
                    // userDeactivated, not strWrongBarcode.
                    if (!this.IsUserAllowedToLogin(barcode.UserSID, out string error))
                    {
                        throw new System.Security.SecurityException(error);
                    }

                    if (result == PasswordVerificationResult.SuccessRehashNeeded)
                    {
                        // Loads the full entity by Id, because the projected row is read-only, and
                        // stores a fresh hash of the barcode that was just accepted.
                        Query.Single<BarcodeLogin>(barcode.Id).Barcode = hasher.HashPassword(barcode.ProviderName, model.Barcode);
                    }

                    return barcode.UserSID;
                }
            }

            // Reached when no stored barcode verifies, including when no barcodes exist at all.
            throw new System.Security.SecurityException(localizer.Translate("strWrongBarcode"));
        }
        
        public string GetAuthorizedUserSID(LoginModel model, bool validateExpiration = false)
        {
            if (!this.permissionService.GetValue<bool>(SystemPermission.FormsAuthenticationEnabled))
            {
                throw new System.Security.SecurityException(localizer.Translate("strFormsAuthDisabled"));
            }

            // Matches the login name case-insensitively. SingleOrDefault throws if two stored
            // logins differ only by case.
            var formLogin = Query.All<FormLogin>()
                .Select(l => new {l.Id, l.Login, l.Password, l.LastUpdate, l.PasswordMustBeChanged, UserSID = l.User.SID})
                .SingleOrDefault(formLogin =>
                    formLogin.Login.ToLower() == model.UserName.ToLower());
            if (formLogin == null)
            {
                // An unknown user and a wrong password give the same message, so the response does
                // not reveal which names exist.
                throw new System.Security.SecurityException(localizer.Translate("strWrongUserNameOrPassword"));
            }

            var hasher = new PasswordHasher<string>(null);
            var result = hasher.VerifyHashedPassword(model.UserName, formLogin.Password, model.Password);
            if (result == PasswordVerificationResult.Failed)
            {
                throw new System.Security.SecurityException(localizer.Translate("strWrongUserNameOrPassword"));
            }

            // The deactivation check follows the password check, so the userDeactivated message is
            // only shown to someone who knows the password.
            if (!this.IsUserAllowedToLogin(formLogin.UserSID, out string error))
            {
                throw new System.Security.SecurityException(error);
            }

            // The rehash runs before the expiration checks, so it is applied even when the call
            // then fails with an expired password.
            if (result == PasswordVerificationResult.SuccessRehashNeeded)
            {
                var loginForRehash = Query.Single<FormLogin>(formLogin.Id);
                loginForRehash.Password = hasher.HashPassword(model.UserName, model.Password);
            }

            if (validateExpiration)
            {
                if (formLogin.PasswordMustBeChanged)
                {
                    throw new System.Security.SecurityException(localizer.Translate("exPasswordIsExpired"));
                }
                // Example: LastUpdate 100 days ago with PasswordExpiredAt = 90 gives 90 > 0 and 90
                // < 100, so the password counts as expired. A setting of 0 or less turns the age
                // check off, while PasswordMustBeChanged still applies.
                var interval = (DateTimeOffset.Now - formLogin.LastUpdate).TotalDays;
                var intervalValue = this.permissionService.GetValue<long>(SystemPermission.PasswordExpiredAt);
                if (intervalValue > 0 && intervalValue < interval)
                {
                    throw new System.Security.SecurityException(localizer.Translate("exPasswordIsExpired"));
                }
            }

            return formLogin.UserSID;
        }
        
        public bool IsPasswordWrong(long loginId, string password)
        {
            // Single throws if loginId does not exist. The hash is checked against
            // formLogin.Login, while login verification passes the typed user name.
            var formLogin = Query.Single<FormLogin>(loginId);
            var hasher = new PasswordHasher<string>(null);
            var result = hasher.VerifyHashedPassword(formLogin.Login, formLogin.Password, password);
            return result == PasswordVerificationResult.Failed;
        }

        public void UpdatePassword(long loginId, string passwordToHash)
        {
            var formLogin = Query.Single<FormLogin>(loginId);
            var hasher = new PasswordHasher<string>(null);
            var newPassword = hasher.HashPassword(formLogin.Login, passwordToHash);
            // Stores the new hash with the current time as LastUpdate, which restarts the
            // PasswordExpiredAt age. The PasswordMustBeChanged flag is passed through unchanged.
            formLogin.Update(newPassword, DateTimeOffset.Now, formLogin.PasswordMustBeChanged);
        }

        public void UpdateLogin(long loginId, string newLogin)
        {
            var formLogin = Query.Single<FormLogin>(loginId);
            formLogin.Update(newLogin);
        }
        
        public LoginOptions GetLoginOptions()
        {
            return new LoginOptions
            {
                FormsAuthEnabled = permissionService.GetValue<bool>(SystemPermission.FormsAuthenticationEnabled),
                WindowsAuthEnabled = permissionService.GetValue<bool>(SystemPermission.WindowsAuthenticationEnabled),
                BarcodeAuthEnabled = permissionService.GetValue<bool>(SystemPermission.BarcodeAuthEnabled),
            };
        }

        public FormLogin GetFormLoginByLoginName(string login)
        {
            // AsEnumerable loads every FormLogin into memory and compares the names with
            // ToLowerInvariant there. The result is null when nothing matches, and SingleOrDefault
            // throws when two names match.
            return Query.All<FormLogin>().AsEnumerable().SingleOrDefault(formLogin => formLogin.Login.ToLowerInvariant() == login.ToLowerInvariant());
        }
        
        public void CreateUserExtension(
            IdentityProvider identityProvider, User user, DateTimeOffset created,
            string userName, string externalIdentifier, DateTimeOffset lastModified)
        {
            // Builds the extension with its fixed fields, then shares the helper with the update
            // path for the fields that change over time.
            var extension = new UserExtension
            {
                User = user,
                IdentityProvider = identityProvider, 
                Created = created
            };
            
            UpdateUserExtension(extension, userName, externalIdentifier, lastModified);
        }

        public void UpdateUserExtension(long userId, string userName, string externalIdentifier, DateTimeOffset lastModified)
        {
            // Single throws when the user has no extension or more than one.
            var extension = Query.All<UserExtension>().Single(extension => extension.User.Id == userId);
            UpdateUserExtension(extension, userName, externalIdentifier, lastModified);
        }

        void UpdateUserExtension(
            UserExtension userExtension,
            string userName, string externalIdentifier, DateTimeOffset lastModified)
        {
            userExtension.UserName = userName;
            userExtension.ExternalIdentifier = externalIdentifier;
            userExtension.LastModified = lastModified;
        }

        public User GetUserByExtension(string userObjectId)
        {
            // FirstOrDefault takes the first extension when several share an external identifier.
            // Null is returned when there is no match, no linked user, or the user is marked
            // Deleted. Deactivated users are still returned.
            var extension = Query.All<UserExtension>().FirstOrDefault(usr => usr.ExternalIdentifier == userObjectId);
            var user = extension?.User;
            return user is null || user.Deleted ? null : user;
        }



        public PermissionGroup GetOrCreatePermissionGroup(SecurityServiceGroupContext groupContext)
        {
            // Matches on InnerGuid alone. An existing group keeps its stored name even if
            // groupContext.GroupName differs, because the name is only used when a group is
            // created.
            return Query.All<PermissionGroup>().SingleOrDefault(group => group.InnerGuid == groupContext.Guid) ?? 
                   new PermissionGroup(groupContext.Guid, groupContext.GroupName);
        }

        public long EnsureSubjectPermission(
            SecurityServiceSettingsContext permissionContext,
            SecurityServiceGroupContext groupContext,
            params string[] sids)
        {
            var pid = permissionContext.PermissionId;
            var name = permissionContext.Name;
            // The sids are granted only when the permission is first created. Later calls leave
            // existing grants alone, so grants removed by Revoke are not restored.
            if (!TryGetPermission<SubjectPermission>(pid, out var permission))
            {
                var group = GetOrCreatePermissionGroup(groupContext);
                permission = new SubjectPermission(pid, name, group);
                Grant(permission.PID, sids);
            }
            else
            {
                CheckGroup(permission, groupContext);
            }

            // Runs on both branches, so a changed display name in the context replaces the stored
            // one on every call.
            permission.Update(name);
            return permission.Id;
        }

        public long EnsureSecretPermission(SecurityServiceSettingsContext permissionContext, string defaultValue, SecurityServiceGroupContext groupContext)
        {
            var pid = permissionContext.PermissionId;
            var name = permissionContext.Name;
            // Looks up any permission kind by PID. An existing permission is kept as it is, even
            // if it is not a secret TextPermission, and defaultValue is then ignored.
            if (!TryGetPermission<PermissionBase>(pid, out var permission))
            {
                var group = GetOrCreatePermissionGroup(groupContext);
                permission = new TextPermission(pid, name, defaultValue, group) { IsSecret = true };
            }

            // For a permission created just above, the group already matches, so this only changes
            // existing permissions whose group differs.
            CheckGroup(permission, groupContext);

            permission.Update(name);
            return permission.Id;
        }

        public long EnsureSystemPermission<T>(SecurityServiceSettingsContext permissionContext, T deafultValue, SecurityServiceGroupContext groupContext)
        {
            var pid = permissionContext.PermissionId;
            var name = permissionContext.Name;
            if (!TryGetPermission<PermissionBase>(pid, out var permission))
            {
                var group = GetOrCreatePermissionGroup(groupContext);
                // The exact type of T picks the permission kind. For example, T = long maps to
                // NumericPermission through Convert.ToInt64. Nullable types such as bool? match no
                // branch and throw NotSupportedException.
                var type = typeof(T);
                if (type == typeof(bool))
                {
                    permission = new LogicalPermission(pid, name, Convert.ToBoolean(deafultValue), group);
                }
                else if (type == typeof(long))
                {
                    permission = new NumericPermission(pid, name, Convert.ToInt64(deafultValue), group);
                }
                else if (type == typeof(string))
                {
                    permission = new TextPermission(pid, name, Convert.ToString(deafultValue), group);
                }
                else if (type.IsSubclassOf(typeof(Enum)))
                {
                    // An enum default is stored by its member name, such as "Green", together with
                    // the type name from GetTypeName, so the type can be resolved again later.
                    permission = new EnumPermission(pid, name, deafultValue?.ToString(), GetTypeName(type), group);
                }
                else
                {
                    throw new NotSupportedException($"Permission type: {type}");
                }
            }

            CheckGroup(permission, groupContext);

            permission.Update(name);
            return permission.Id;
        }

        public void Grant(SubjectPermission permission, Subject[] subjects)
        {
            // A null array returns before the cache clearing, while an empty array still clears
            // the caches.
            if (subjects is null)
            {
                return;
            }

            foreach (var subject in subjects)
            {
                // Skips subjects that already hold the permission, so granting twice adds no
                // duplicate.
                if (!subject.Permissions.Contains(permission))
                {
                    subject.Permissions.Add(permission);
                }
            }
            // Clears both caches once after the loop, not once per subject.
            this.securityPermissionService.ClearCache();
            this.userStore.Invalidate();
        }

        /// <summary>
        /// Grants to the subjects that carry one of the SIDs; a SID no subject has is passed over.
        /// </summary>
        public void Grant(string permissionId, params string[] sids)
        {
            // GetPermission throws when the PID does not exist, even when sids is null.
            var permission = GetPermission<SubjectPermission>(permissionId);
            Grant(permission, sids == null ? null : Query.All<Subject>().Where(s => sids.Contains(s.SID)).ToArray());
        }

        public void Revoke(string permissionId, string subjectId)
        {
            var permission = GetPermission<SubjectPermission>(permissionId);
            // Single throws when no subject has this SID, or when more than one does.
            var subject = Query.All<Subject>().Single(s => s.SID == subjectId);
            InnerRevoke(subject, permission);
        }

        private void InnerRevoke(Subject subject, SubjectPermission permission)
        {
            // Removing a permission the subject does not hold is passed through to the collection,
            // and the caches are cleared either way.
            subject.Permissions.Remove(permission);

            this.securityPermissionService.ClearCache();
            this.userStore.Invalidate();
        }

        public void Include(Subject subject, Group to)
        {
            // Group membership feeds into effective permissions, so both caches are cleared after
            // each change.
            subject.Groups.Add(to);
            this.securityPermissionService.ClearCache();
            this.userStore.Invalidate();
        }

        public void Exclude(Subject subject, Group from)
        {
            subject.Groups.Remove(from);
            this.securityPermissionService.ClearCache();
            this.userStore.Invalidate();
        }

        public long CreateGroup(GroupModel model)
        {
            // Validates before constructing, so an empty or duplicate name throws before any Group
            // exists. Each group gets a fresh GUID string as its constructor argument.
            EnsureGroupValidity(model);
            var group = new Group(Guid.NewGuid().ToString()) { Name = model.Name, Description = model.Description };
            return group.Id;
        }

        public long UpdateGroup(GroupModel groupModel, bool provisioned = false)
        {
            EnsureGroupValidity(groupModel);
            var group = Query.Single<Group>(groupModel.Id);
            // A group that carries an Extension keeps its name unless the call is marked
            // provisioned. The description can always be changed.
            if (provisioned || group.Extension == null)
            {
                group.Name = groupModel.Name;
            }

            group.Description = groupModel.Description;
            return group.Id;
        }

        private void EnsureGroupValidity(GroupModel groupModel)
        {
            if (string.IsNullOrEmpty(groupModel.Name))
            {
                throw new ArgumentOutOfRangeException("GroupModel.Name", $"Group name can not be empty.");
            }
            var identicalGroups = Query.All<Group>().Where(group => group.Name == groupModel.Name);
            // When updating, the group's own row is excluded. For example, saving group 5 still
            // named "Ops" only conflicts with another group named "Ops". A new model with the
            // default Id of 0 is checked against all groups.
            if (groupModel.Id != default)
            {
                identicalGroups = identicalGroups.Where(group => group.Id != groupModel.Id);
            }
            if (identicalGroups.Any())
            {
                var message = localizer.Translate("groupName0AlreadyExists", groupModel.Name);
                throw new InvalidOperationException(message);
            }
        }

        public User CreateUserNoGroup(string userSid, UserModel model = null)
        {
            // Unlike CreateUser, this uses the caller's SID, may pass a null model, and adds no
            // default groups.
            return this.userFactory.CreateUser(model, userSid, userStore.GetUsersQuery<User>(false));
        }

        public long CreateUser(UserModel model)
        {
            var user = this.userFactory.CreateUser(model, Guid.NewGuid().ToString(), userStore.GetUsersQuery<User>(false));

            // Only the Group subjects holding DefaultGroupsFroNewUser become the new user's
            // groups. Users holding that permission are skipped. Each Include clears both caches.
            var subjectPermission = GetPermission<SubjectPermission>(SubjectPermission.DefaultGroupsFroNewUser);
            foreach (var subject in subjectPermission.Subjects)
            {
                if (subject is Group group)
                {
                    this.Include(user, group);
                }
            }

            return user.Id;
        }

        public long UpdateUser(UserModel userModel, bool provisioned = false)
        {
            var user = this.userStore.GetUser<User>(userModel.Id, false);
            // The system user cannot be edited here. The check uses the SID, not the name.
            if (user.SID == User.SystemUser)
            {
                throw new InvalidOperationException();
            }
            var identicalActiveUserNames = userStore.GetUsersQuery<User>(false);
            var updated = userFactory.UpdateUser(userModel, user, identicalActiveUserNames);

            this.userStore.Invalidate(user.SID);

            return updated;
        }

        public void ActivateUser(long userId, bool provisioned = false)
        {
            var user = this.userStore.GetUser<User>(userId, false);
            
            // Unlike DeactivateUser, protected users and owners of application logins are skipped
            // silently instead of throwing.
            if (user.SID == User.SystemUser || user.SID == User.Administrator)
            {
                return;
            }

            if (user.Logins.OfType<ApplicationLogin>().Any())
            {
                return;
            }

            if (provisioned || !IsProvisioned(user))
            {
                user.Deactivated = false;
                // Only the user store is invalidated here. The permission cache is not cleared,
                // unlike in DeactivateUser.
                this.userStore.Invalidate(user.SID);
            }
            else
            {
                throw new InvalidOperationException(localizer.Translate("provisionedUserEditingRestrictedShort"));
            }
        }

        public void DeactivateUser(long userId, bool provisioned = false)
        {
            var user = this.userStore.GetUser<User>(userId, false);
            // Throws for the system user, the administrator or application-login owners before any
            // state changes.
            EnsureUserCanBeDeactivated(user);

            if (provisioned || !IsProvisioned(user))
            {
                user.Deactivated = true;
                // Clears cached permissions for this SID so a signed-in deactivated user loses
                // them.
                this.securityPermissionService.ClearCacheForUser(user.SID);
                this.userStore.Invalidate(user.SID);
            }
            else
            {
                throw new InvalidOperationException(localizer.Translate("provisionedUserEditingRestrictedShort"));
            }
        }

        public void DropUser(long userId)
        {
            var user = this.userStore.GetUser<User>(userId, false);
            EnsureUserCanBeRemoved(user);

            // All of the user's logins are removed, so the user can no longer sign in by form or
            // barcode. The User row stays, only marked Deleted, and GetUserByExtension then
            // returns null for it.
            var userLogins = Query.All<Login>().Where(login => login.User == user);
            Session.Current.Remove(userLogins);
            user.Deleted = true;
            this.securityPermissionService.ClearCacheForUser(user.SID);
            this.userStore.Invalidate(user.SID);
        }

        public void DropGroup(long id)
        {
            var group = Query.Single<Group>(id);
            // The Administrators group is protected by SID. Any other group is removed together
            // with its Extension, if one exists.
            if (group.SID == Group.Administrators)
            {
                throw new InvalidOperationBusinessException(localizer.Translate("administratorsGroupIsForbiddenToDelete"));
            }
            group.Extension?.Remove();
            group.Remove();
            this.securityPermissionService.ClearCache();
            this.userStore.Invalidate();
        }

        private static bool TryGetPermission<T>(string permissionId, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out T permission)
            where T : PermissionBase
        {
            // SingleOrDefault throws when two permissions share a PID. NotNullWhen(true) tells
            // nullable analysis that the permission is set when the method returns true.
            permission = Query.All<T>().SingleOrDefault(entity => entity.PID == permissionId);
            return permission != null;
        }

        private static T GetPermission<T>(string pid)
            where T : PermissionBase
        {
            // Single throws when the PID is missing, unlike TryGetPermission.
            return Query.All<T>().Single(permission => permission.PID == pid);
        }

        private void EnsureUserCanBeRemoved(User user)
        {
            // The checks run in this order, so a user matching more than one rule gets the first
            // message.
            if (user.SID == User.SystemUser)
            {
                throw new InvalidOperationException(localizer.Translate("systemUserIsForbiddenToDelete"));
            }

            if (user.SID == User.Administrator)
            {
                throw new InvalidOperationException(localizer.Translate("administratorIsForbiddenToDelete"));
            }

            if (user.Logins.OfType<ApplicationLogin>().Any())
            {
                throw new InvalidOperationException(localizer.Translate("applicationLoginOwnerUserIsForbiddenToDelete"));
            }
        }

        private void EnsureUserCanBeDeactivated(User user)
        {
            if (user.SID == User.SystemUser)
            {
                throw new InvalidOperationException(localizer.Translate("systemUserIsForbiddenToDeactivate"));
            }

            if (user.SID == User.Administrator)
            {
                throw new InvalidOperationException(localizer.Translate("administratorIsForbiddenToDeactivate"));
            }

            if (user.Logins.OfType<ApplicationLogin>().Any())
            {
                throw new InvalidOperationException(localizer.Translate("applicationLoginOwnerUserIsForbiddenToDeactivate"));
            }
        }

        /// <returns>
        /// typeof(T).FullName + ", " + typeof(T).Assembly.GetName().Name;
        /// </returns>
        private static string GetTypeName(Type type)
        {
            // Leaves out version, culture and public key token, unlike Type.AssemblyQualifiedName.
            return $"{type.FullName}, {type.Assembly.GetName().Name}";
        }

        private void CheckGroup(PermissionBase permission, SecurityServiceGroupContext groupContext)
        {
            // Moves the permission to the context's group when it has none or sits in another one.
            // GetOrCreatePermissionGroup may create that group here.
            if (permission.Group == null || permission.Group.InnerGuid != groupContext.Guid)
            {
                permission.Group = GetOrCreatePermissionGroup(groupContext);
            }
        }


        private bool IsUserAllowedToLogin(UserInfo user, out string error)
        {
            // The only refusal reason is deactivation, so a non-deactivated user leaves error
            // empty and the final check returns true.
            error = string.Empty;
            if (user.Deactivated)
            {
                error = localizer.Translate("userDeactivated");
                return false;
            }

            return string.IsNullOrWhiteSpace(error);
        }

        public bool IsUserAllowedToLogin(string userSid, out string error)
        {
            var result = false;
            string localError = string.Empty;
            // Lambdas cannot capture out parameters, so the result and error go through locals
            // that are copied out afterwards. If the SID is unknown, the result stays false with
            // userNotFound.
            this.systemSessionExecutor.Execute(() =>
            {
                if (this.userStore.TryGetUserInfoBySid(userSid, out var user, false))
                {
                    result = this.IsUserAllowedToLogin(user, out localError);
                }
                else
                {
                    localError = localizer.Translate("userNotFound");
                }
            });
            error = localError;
            return result;
        }

        public UserInfo EnsureSystemUserExist()
        {
            // Returns the existing system user when there is one. Otherwise it creates the user
            // once under the fixed SID.
            if (this.userStore.TryGetUserInfoBySid(User.SystemUser, out var system, false))
            {
                return system;
            }
            // Creates the user under the system culture, so the systemUserName resource resolves
            // in that language rather than the caller's.
            using (new LocalizationScope(LocalizationManager.SystemCulture))
            {
                var userModel = this.userFactory.CreateUserModel();
                userModel.DisplayName = ResourceManager.GetString("systemUserName");
                var user = this.userFactory.CreateUser(userModel, User.SystemUser, userStore.GetUsersQuery<User>(false));

                return new UserInfo(user);
            }
        }
    }
}
