using System;
using DORSANEX.Core.DO;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security
{
    /// <summary>
    /// Security operations over users, groups, logins and permissions. Members returning a long
    /// return the identifier of the created or updated entity. The provisioned flag separates calls
    /// from Provision from calls made through the UI or import; where it matters is the profile
    /// event, and elsewhere a repeated change is reported as an error instead.
    /// </summary>
    public interface ISecurityService
    {
        /// <summary>
        /// Creates a new user entity for existing security subject.
        /// Should be used only when Provision()-process is trying to reassign a login from 'deleted" user to a new record from Lasat or AP
        /// </summary>
        /// <param name="sid">SID for the security subject.</param>
        /// <param name="model">Definition of the user entity. Can be null.</param>
        User CreateUserNoGroup(string sid, UserModel model = null);

        /// <summary>
        /// Creates user with a specified definition.
        /// </summary>
        /// <param name="model">Definition of the user entity.</param>
        /// <returns>Identifier of created user.</returns>
        long CreateUser(UserModel model);

        /// <summary>
        /// Updates user with a specified definition.
        /// </summary>
        /// <param name="userModel">Definition of the user entity.</param>
        /// <param name="provisioned">True - если это команда от Provision-а. False - если команда пришла из UI/Imp. Где это важно - Событие профиля, а в прочих случага повтор заменяется соответствующим ERR</param>
        /// <returns>Identifier of updated user.</returns>
        long UpdateUser(UserModel userModel, bool provisioned = false);

        /// <summary>
        /// Activates inactive user.        
        /// </summary>
        /// <param name="userId">Identifier of user.</param>
        /// <param name="provisioned">True - если это команда от Provision-а. False - если команда пришла из UI/Imp. Где это важно - Событие профиля, а в прочих случага повтор заменяется соответствующим ERR</param>
        void ActivateUser(long userId, bool provisioned = false);

        /// <summary>
        /// Deactivates active user.
        /// </summary>
        /// <param name="userId">Identifier of user.</param>
        /// <param name="provisioned">True - если это команда от Provision-а. False - если команда пришла из UI/Imp. Где это важно - Событие профиля, а в прочих случага повтор заменяется соответствующим ERR</param>
        void DeactivateUser(long userId, bool provisioned = false);

        /// <summary>
        /// Deletes user.
        /// </summary>
        /// <param name="id">Identifier of user.</param>
        void DropUser(long id);

        /// <summary>
        /// Validates login with password by <see cref="SecurityService.IsPasswordWrong(long, string)"/>
        /// and returns SID by <see cref="SecurityService.GetBindingLogin(string)"/>.
        /// </summary>
        /// <param name="model">Credentials of the login.</param>
        /// <param name="validateExpiration">Validate user expiration.</param>
        /// <returns>User SID.</returns>
        string GetAuthorizedUserSID(OperatorLoginModel model, bool validateExpiration = false);

        /// <summary>
        /// Validates barcode login       
        /// and returns SID by <see cref="SecurityService.GetBindingLogin(string)"/>.
        /// </summary>
        /// <param name="model">Credentials of the login.</param>        
        /// <returns>User SID.</returns>
        string GetAuthorizedUserSID(BarcodeAuthModel model);

        /// <summary>
        /// Validates login with password by <see cref="SecurityService.IsPasswordWrong(long, string)"/>
        /// and returns SID by <see cref="SecurityService.GetBindingLogin(string)"/>.
        /// </summary>
        /// <param name="model">Credentials of the login.</param>
        /// <param name="validateExpiration">Validate user expiration.</param>
        /// <returns>User SID.</returns>
        string GetAuthorizedUserSID(LoginModel model, bool validateExpiration = false);

        /// <summary>
        /// Gets user binding by login.
        /// </summary>
        /// <param name="login">Name of login.</param>
        /// <returns>User binding by login.</returns>
        FormLogin GetFormLoginByLoginName(string login);

        /// <summary>
        /// Adds the subject, a user or a group, to the membership of the group; permissions granted
        /// to the group then apply to the subject through group membership checks.
        /// </summary>
        void Include(Subject subject, Group to);
        /// <summary>
        /// Removes the subject from the group's membership, so permissions it held only through
        /// this group stop applying to it.
        /// </summary>
        void Exclude(Subject subject, Group from);
        /// <summary>
        /// Determines whether the user (or group) is allowed to login with the specified SID.
        /// </summary>
        /// <param name="userSid">SID of the user (or group).</param>
        /// <param name="error">Output error message.</param>
        /// <returns><c>true</c> when login is allowed; otherwise <c>false</c>.</returns>
        bool IsUserAllowedToLogin(string userSid, out string error);
        

        /// <summary>
        /// Grants the permission to the subjects.
        /// </summary>
        /// <param name="permission">Permission to grant.</param>
        /// <param name="subjects">An array of target subjects.</param>
        void Grant(SubjectPermission permission, Subject[] subjects);

        /// <summary>
        /// Revokes the permission from the subject.
        /// </summary>
        /// <param name="permissionId">Identifier of the permission.</param>
        /// <param name="subjectId">Identifier of the target subject.</param>
        void Revoke(string permissionId, string subjectId);

        /// <summary>
        /// Creates group with a specified model.
        /// </summary>
        /// <param name="model">Definition of the group.</param>
        /// <returns>Identifier of created group.</returns>
        long CreateGroup(GroupModel model);

        /// <summary>
        /// Updates group with a specified model.
        /// </summary>
        /// <param name="model">Definition of the group.</param>
        /// <param name="provisioned">True - если это команда от Provision-а. False - если команда пришла из UI/Imp. Где это важно - Событие профиля, а в прочих случага повтор заменяется соответствующим ERR</param>
        /// <returns>Identifier of updated group.</returns>
        long UpdateGroup(GroupModel model, bool provisioned = false);

        /// <summary>
        /// Deletes group.
        /// </summary>
        /// <param name="id">Identifier of group.</param>
        void DropGroup(long id);

        /// <summary>
        /// Grants the permission to the subject (user or sid).
        /// </summary>
        /// <param name="permissionId">Identifier of the permission to grant to the subject.</param>
        /// <param name="sids">Array of user or group SIDs.</param>
        void Grant(string permissionId, params string[] sids);

        /// <summary>
        /// Returns the permission group described by the context, creating it when it does not
        /// exist yet, so repeated startup registration does not produce duplicate groups.
        /// </summary>
        PermissionGroup GetOrCreatePermissionGroup(SecurityServiceGroupContext group);
        /// <summary>
        /// Ensures a system setting permission exists in the given group with the default value of
        /// type T and returns its identifier. It backs the default values added through
        /// AddSettingsDefaultValue of the fluent registration.
        /// </summary>
        long EnsureSystemPermission<T>(SecurityServiceSettingsContext permission, T value, SecurityServiceGroupContext group);
        /// <summary>
        /// Same as EnsureSystemPermission for a secret setting; the value is a string and is kept
        /// apart from plain settings.
        /// </summary>
        long EnsureSecretPermission(SecurityServiceSettingsContext permission, string value, SecurityServiceGroupContext group);
        /// <summary>
        /// Ensures a subject permission exists in the group and is granted to the listed user or
        /// group SIDs, and returns its identifier. An empty SID list only ensures that the
        /// permission exists.
        /// </summary>
        long EnsureSubjectPermission(SecurityServiceSettingsContext permission, SecurityServiceGroupContext group, params string[] sids);

        /// <summary>
        /// Sets UI language for specified login.
        /// </summary>
        /// <param name="id">Identifier of login.</param>
        /// <param name="language">UI language specified as a language-culture name, e.g. "en-US", "ru-RU".</param>
        void SetUserLanguage(long id, string language);

        /// <summary>
        /// Determines whether specified password is wrong.
        /// For null-password - returns true it only if login expires.
        /// </summary>
        /// <param name="loginId">Login identifier.</param>
        /// <param name="password">Password.</param>
        /// <returns>True - if password is wrong, otherwise False.</returns>
        bool IsPasswordWrong(long loginId, string password);

        /// <summary>
        /// Updates password to specified login.
        /// </summary>
        /// <param name="loginId">Login identifier.</param>
        /// <param name="password">New password.</param>
        void UpdatePassword(long loginId, string password);

        /// <summary>
        /// Updates login name for specified login.
        /// </summary>
        /// <param name="loginId">Login identifier.</param>
        /// <param name="newLogin">New login name.</param>
        void UpdateLogin(long loginId, string newLogin);

        /// <summary>
        /// Returns the options that govern signing in, as used by the login flows.
        /// </summary>
        LoginOptions GetLoginOptions();

        /// <summary>
        /// Creates user extension with specified parameters.
        /// </summary>
        /// <param name="identityProvider">Login identity provider.</param>
        /// <param name="user">Specified user.</param>
        /// <param name="created">Time of creation.</param>
        /// <param name="userName">External user name.</param>
        /// <param name="externalIdentifier">External indefiter for identity provider.</param>
        /// <param name="lastModified">Time of last modification.</param>
        void CreateUserExtension(IdentityProvider identityProvider, User user, DateTimeOffset created, string userName, string externalIdentifier, DateTimeOffset lastModified);
        /// <summary>
        /// Updates user extension with specified parameters.
        /// </summary>
        /// <param name="userId">User identifier.</param>
        /// <param name="userName">External user name.</param>
        /// <param name="externalIdentifier">External indefiter for identity provider.</param>
        /// <param name="lastModified">Time of last modification.</param>
        void UpdateUserExtension(long userId, string userName, string externalIdentifier, DateTimeOffset lastModified);
        /// <summary>
        /// Returns user with specified extension.
        /// </summary>
        /// <remarks>Search by extension user name (full including domain name).</remarks>
        /// <param name="extensionUserName">Extension user name.</param>
        /// <returns>User.</returns>
        User GetUserByExtension(string extensionUserName);

        /// <summary>
        /// Checks whether system user exists and creates the user if it is not.
        /// </summary>
        /// <returns>Returns <see cref="UserInfo"/> of the system user.</returns>
        UserInfo EnsureSystemUserExist();
    }



    /// <summary>
    /// Fluent registration of default settings, secrets, permissions and validations applied to
    /// SecurityService on start. Each method returns the same registration so calls can be chained.
    /// The name extractors are delegates, so the name is taken when registration is applied rather
    /// than when the call is made.
    /// </summary>
    public interface ISecurityServiceFluentRegistration
    {
        /// <summary>
        /// Adds default setting value in settings sections to <see cref="SecurityService"/> on start.
        /// </summary>
        /// <typeparam name="T">Type of the setting value.</typeparam>
        /// <param name="permissionId">Identifier of the setting.</param>
        /// <param name="nameExtractor">Rule to extract name of settings to <see cref="SecurityService"/>.
        /// Rules should use type FullName property, instead typeof(T).FullName.</param>
        /// <param name="value">Value is not specified.</param>
        /// <returns>Return <see cref="SecurityService"/> configuration service.</returns>
        ISecurityServiceFluentRegistration AddSettingsDefaultValue<T>(string permissionId, Func<string> nameExtractor, T value);

        /// <summary>
        /// Adds default secret setting value in settings sections to <see cref="SecurityService"/> on start.
        /// </summary>
        /// <param name="permissionId">Identifier of the setting.</param>
        /// <param name="nameExtractor">Rule to extract name of settings to <see cref="SecurityService"/>.
        /// Rules should use type FullName property, instead typeof(T).FullName.</param>
        /// <param name="value">Value is not specified.</param>
        /// <returns>Return <see cref="SecurityService"/> configuration service.</returns>
        ISecurityServiceFluentRegistration AddSettingsSecretValue(string permissionId, Func<string> nameExtractor, string value);

        /// <summary>
        /// Adds default permission to subject in permissions sections to <see cref="SecurityService"/> on start.
        /// </summary>
        /// <param name="permissionId">Identifier of the permission.</param>
        /// <param name="nameExtractor">Rule to extract name of permission to <see cref="SecurityService"/>.
        /// Rules should use type FullName property, instead typeof(T).FullName.</param>
        /// <param name="sids">Array of user or group SIDs.</param>
        /// <returns>Return <see cref="SecurityService"/> configuration service.</returns>
        ISecurityServiceFluentRegistration AddDefaultPermission(string permissionId, Func<string> nameExtractor, params string[] sids);

        /// <summary>
        /// Adds custom validation performing on settings save process in manager.
        /// </summary>
        /// <param name="validation">Validation of the settings.</param>
        /// <returns>Return <see cref="SecurityService"/> configuration service.</returns>
        ISecurityServiceFluentRegistration WithValidation(global::DORSANEX.Core.Settings.ISettingValidation validation);
    }
}
