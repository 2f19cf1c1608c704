/*
 * Reads users, logins, contacts, groups and permissions for the security layer, and reaches Active
 * Directory over LDAP. User entities come from the user store as DorsanexUser and are turned into
 * a shape the caller chooses by the user mapper, either one at a time or as a projected query.
 * Login lookups search form, barcode and Windows login rows and wrap the owning user in a
 * UserInfo. Every LDAP call first rebuilds its connection settings from stored permission values.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using AutoMapper.QueryableExtensions;
using Microsoft.AspNetCore.Identity;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Carries LDAP connection settings to the LDAP service; the init-only properties keep a built
    /// set from changing after construction.
    /// </summary>
    public class DomainCredentials
    {
        public string DomainName { get; init; }
        public string ServerName { get; init; }

        public string UserName { get; init; }

        public string Password { get; init; }

        public bool SSL { get; init; }
    }

    public class SecurityDataService : ISecurityDataService
    {
        private readonly IPermissionService permissionService;
        private readonly IUserMapper userMapper;
        private readonly ILdapService ldapService;
        private readonly IUserStore userStore;

        public SecurityDataService(IPermissionService permissionService, IUserMapper userMapper, ILdapService ldapService, IUserStore userStore)
        {
            this.permissionService = permissionService;
            this.userMapper = userMapper;
            this.ldapService = ldapService;
            this.userStore = userStore;
        }

        /// <summary>
        /// LDAP connection settings are stored as permission values under fixed ids and are read
        /// again on every call.
        /// </summary>
        private DomainCredentials GetDomainCredentials()
        {
            return new DomainCredentials()
            {
                ServerName = permissionService.GetValue<string>(SystemPermission.ActiveDirectoryServer),
                DomainName = permissionService.GetValue<string>(SystemPermission.ActiveDirectory),
                UserName = permissionService.GetValue<string>(SystemPermission.ActiveDirectoryUser),
                Password = permissionService.GetValue<string>(SystemPermission.ActiveDirectoryPassword),
                SSL = permissionService.GetValue<bool>(SystemPermission.ActiveDirectoryUseSSL)
            };
        }

        /// <summary>
        /// The includeDeleted flag passes straight to the user store; the store is asked for a
        /// DorsanexUser and the result is returned as a Security.User.
        /// </summary>
        public Security.User GetEntity(long userId, bool includeDeleted = false)
        {
            return userStore.GetUser<DorsanexUser>(userId, includeDeleted);
        }

        /// <summary>
        /// Loads the entity first and then maps it in memory, so this form costs one user fetch per
        /// call.
        /// </summary>
        public T Get<T>(long userId, bool includeDeleted = false)
        {
            var user = GetEntity(userId, includeDeleted);
            var dto = userMapper.Map<T>(user);
            return dto;
        }

        /// <summary>
        /// ProjectTo builds the mapping into the query from the mapper's configuration, so nothing
        /// is fetched until the caller enumerates the result.
        /// </summary>
        public IQueryable<T> Get<T>(bool includeDeleted = false)
        {
            var users = userStore.GetUsersQuery<DorsanexUser>(includeDeleted).ProjectTo<T>(userMapper.GetMapConfiguration());
            return users;
        }

        /// <summary>
        /// Looks the system user up by its SID rather than by id, and never includes deleted users.
        /// </summary>
        public T GetSystem<T>()
        {
            var user = userStore.GetUserBySid<DorsanexUser>(User.SystemUser, false);
            return userMapper.Map<T>(user);
        }

        public UserInfo GetUserByFormLogin(string login)
        {
            // Compares case-insensitively in memory, which loads every form login first. More than
            // one match, differing only in case, makes SingleOrDefault throw.
            var loginRow = Query.All<FormLogin>().AsEnumerable().SingleOrDefault(l => l.Login.ToLowerInvariant() == login.ToLowerInvariant());
            if (loginRow == null)
            {
                return null;
            }

            return new UserInfo(loginRow.User);
        }

        /// <summary>
        /// Barcodes are stored only as hashes, so each stored row must be verified in turn until
        /// one matches. SuccessRehashNeeded also counts as a match, and the first match wins.
        /// </summary>
        public UserInfo GetUserByBarcodeLogin(string barcode)
        {
            var loginRows = Query.All<BarcodeLogin>();
            // The barcode hasher passes the same provider name as the user argument for every row.
            PasswordHasher<string> barcodeHasher = new PasswordHasher<string>();
            foreach (var l in loginRows)
            {
                if (barcodeHasher.VerifyHashedPassword(BarcodeLogin.BarcodeProviderName, l.Barcode, barcode) != PasswordVerificationResult.Failed)
                {
                    return new UserInfo(l.User);
                }
            }

            return null;
        }

        public UserInfo GetUserByWindowsUserSid(string SID)
        {
            // Compares SIDs exactly; a duplicate SID makes SingleOrDefault throw.
            var loginRow = Query.All<WindowsLogin>().SingleOrDefault(l => l.UserSid == SID);
            if (loginRow == null)
            {
                return null;
            }

            return new UserInfo(loginRow.User);
        }

        /// <summary>
        /// Keeps only the part before the first '@', so "user@domain" becomes "user" and a login
        /// without '@' is used whole; a null login throws at IndexOf.
        /// </summary>
        public string GetSidByWinLogin(string login)
        {
            var atIndex = login.IndexOf('@');
            var userName = atIndex == -1 ? login : login.Substring(0, atIndex);
            var domainCredentials = GetDomainCredentials();
            return ldapService.GetSidByLogin(domainCredentials, userName);
        }

        /// <summary>
        /// Returns a deferred query projected to ContactModel; a user with no contacts gives an
        /// empty sequence, not null.
        /// </summary>
        public IQueryable<ContactModel> GetUserContacts(long userId)
        {
            return Query.All<Contact>().Where(c => c.User.Id == userId).Select(contact => new ContactModel
            {
                Id = contact.Id,
                Type = contact.Type,
                Name = contact.Name,
                Value = contact.Value
            });
        }

        /// <summary>
        /// Gives null when no contact has this id.
        /// </summary>
        public Contact GetUserContact(long contactId)
        {
            return Query.All<Contact>().SingleOrDefault(c => c.Id == contactId);
        }

        public Login GetUserLogin(long loginId)
        {
            return Query.All<Login>().SingleOrDefault(c => c.Id == loginId);
        }

        /// <summary>
        /// Unlike GetUserByWindowsUserSid, this returns the login row itself rather than its user,
        /// with the same exact SID match.
        /// </summary>
        public WindowsLogin GetWindowsLoginByUserSid(string sid)
        {
            return Query.All<WindowsLogin>().SingleOrDefault(u => u.UserSid == sid);
        }

        /// <summary>
        /// Connection settings are read again here, so a changed server or credential applies to
        /// the next lookup.
        /// </summary>
        public ActiveDirectoryUser GetActiveDirectoryUser(string sid)
        {
            var domainCredentials = GetDomainCredentials();
            return ldapService.GetUser(domainCredentials, sid);
        }

        public ActiveDirectoryUser[] GetActiveDirectoryUserList()
        {
            var domainCredentials = GetDomainCredentials();
            return ldapService.GetUsers(domainCredentials);
        }

        /// <summary>
        /// On Windows the SID comes straight from the Windows identity. On other systems it is
        /// looked up over LDAP by the claims name. Any other identity type gives null.
        /// </summary>
        public string GetSidFromIdentity(IIdentity identity)
        {
            if (System.OperatingSystem.IsWindows())
            {
                if (identity is WindowsIdentity windowsIdentity)
                {
                    // Returns the string form of the identity's user SID.
                    return windowsIdentity.User.Value;
                }
            }
            else
            {
                if (identity is ClaimsIdentity claimsIdentity)
                {
                    // The claims name goes through GetSidByWinLogin, so any '@' suffix is stripped
                    // before the LDAP lookup.
                    return GetSidByWinLogin(claimsIdentity.Name);
                }
            }

            return null;
        }

        public Group GetGroup(long id)
        {
            // Looks the group up by entity id and yields null when none is found.
            return Query.SingleOrDefault<Group>(id);
        }

        public PermissionBase GetPermission(string id)
        {
            // Matches on the permission's PID, not its numeric entity id; a PID held by more than
            // one permission makes SingleOrDefault throw.
            return Query.All<PermissionBase>().SingleOrDefault(x => x.PID == id);
        }
    }
}
