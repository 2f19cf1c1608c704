/*
 * Looks up users, logins, contacts, groups and permissions by id or SID.
 */
using System.Linq;
using System.Security.Principal;

namespace Lanlafen.Aldelin.Host.Security;

public interface ISecurityDataService
{
    /// <summary>
    /// By default, deleted records are excluded unless includeDeleted is true.
    /// </summary>
    IQueryable<T> Get<T>(bool includeDeleted = false);

    T Get<T>(long userId, bool includeDeleted = false);

    ActiveDirectoryUser GetActiveDirectoryUser(string sid);

    ActiveDirectoryUser[] GetActiveDirectoryUserList();

    User GetEntity(long userId, bool includeDeleted = false);

    T GetSystem<T>();

    UserInfo GetUserByBarcodeLogin(string barcode);

    UserInfo GetUserByFormLogin(string login);

    UserInfo GetUserByWindowsUserSid(string SID);

    string GetSidByWinLogin(string login);

    Contact GetUserContact(long contactId);

    IQueryable<ContactModel> GetUserContacts(long userId);

    WindowsLogin GetWindowsLoginByUserSid(string sid);

    string GetSidFromIdentity(IIdentity identity);

    Login GetUserLogin(long loginId);

    Group GetGroup(long id);

    PermissionBase GetPermission(string id);
}
