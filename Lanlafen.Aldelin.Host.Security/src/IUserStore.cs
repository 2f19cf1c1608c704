using DORSANEX.Core.DO;
using System.Collections.Concurrent;
using System.Linq;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security
{
    /// <summary>
    /// Service stores users or groups nessesary for common logic.
    /// </summary>
    public interface IUserStore
    {
        /// <summary>
        /// Returns a query over users or groups of type T. Deleted entries appear only when
        /// includeDeleted is true, and the same flag has this meaning in every other member of the
        /// store.
        /// </summary>
        IQueryable<T> GetUsersQuery<T>(bool includeDeleted = false) where T : User;

        /// <summary>
        /// Gets user by identifier.
        /// </summary>
        /// <typeparam name="T">User or group.</typeparam>
        /// <param name="id">User identifier.</param>
        /// <returns>User with specified identifier.</returns>
        bool TryGetUser<T>(long id, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out T user, bool includeDeleted = false) where T : User;

        /// <summary>
        /// Gets user by SID.
        /// </summary>
        /// <typeparam name="T">User or group.</typeparam>
        /// <param name="userSid">SID of the user, group, barcode, card or another subject type.</param>
        /// <returns>User with specified SID.</returns>
        bool TryGetUserBySid<T>(string userSid, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out T user, bool includeDeleted = false) where T : User;

        /// <summary>
        /// Gets user by identifier.
        /// </summary>
        /// <typeparam name="T">User or group.</typeparam>
        /// <param name="id">User identifier.</param>
        /// <returns>User with specified identifier.</returns>
        /// <exception cref="InvalidOperationException">User with specified id not found.</exception>
        T GetUser<T>(long id, bool includeDeleted = false) where T : User;

        /// <summary>
        /// Gets user by SID.
        /// </summary>
        /// <typeparam name="T">User or group.</typeparam>
        /// <param name="userSid">SID of the user, group, barcode, card or another subject type.</param>
        /// <returns>User with specified SID.</returns>
        /// <exception cref="InvalidOperationException">User with specified SID not found.</exception>
        T GetUserBySid<T>(string userSid, bool includeDeleted = false) where T : User;

        /// <summary>
        /// Try form of GetUserInfo: returns false instead of throwing when no user matches. When
        /// externalSession is given, the lookup uses that session instead of the store's own, so it
        /// can see data from the caller's open transaction.
        /// </summary>
        bool TryGetUserInfo(long id, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out UserInfo userInfo, bool includeDeleted = false, Lanlafen.Orm.Session externalSession = null);

        /// <summary>
        /// Try form of GetUserInfoBySid with the same session rule. A SID may also name a barcode,
        /// card or other subject type.
        /// </summary>
        bool TryGetUserInfoBySid(string userSid, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out UserInfo user, bool includeDeleted = false, Lanlafen.Orm.Session externalSession = null);
        /// <summary>
        /// Gets user info by identifier and throws InvalidOperationException when no user matches,
        /// in the same way as GetUser.
        /// </summary>
        UserInfo GetUserInfo(long id, bool includeDeleted = false, Lanlafen.Orm.Session externalSession = null);

        /// <summary>
        /// Gets user by SID.
        /// </summary>
        /// <param name="userSid">SID of the user, group, barcode, card or another subject type.</param>
        /// <returns>User with specified SID.</returns>
        /// <exception cref="InvalidOperationException">User with specified SID not found.</exception>
        UserInfo GetUserInfoBySid(string userSid, bool includeDeleted = false, Lanlafen.Orm.Session externalSession = null);

        /// <summary>
        /// Invalidates user from store by SID value.
        /// </summary>
        /// <param name="userSid">User SID.</param>
        void Invalidate(string userSid);

        /// <summary>
        /// Invalidates all users.
        /// </summary>
        void Invalidate();
    }
}
