/*
 * Looks up users through ORM queries and caches a UserInfo snapshot per SID in a concurrent
 * dictionary of lazily built entries. Lookups by id first resolve the SID with a query, then go
 * through the same SID cache. Both paths use the caller's session, then Session.Current, and
 * otherwise open their own session, activating it and opening a transaction when needed and
 * disposing only what they created. Cached entries include deleted users, and includeDeleted is
 * applied on read. Invalidate drops one entry or all of them, so the next lookup rebuilds.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.Security;

public sealed class UserStore : IUserStore
{
    /// <summary>
    /// Storing Lazy values lets concurrent callers for one SID share a single build. GetOrAdd may
    /// create extra Lazy objects, but only the stored one is ever evaluated.
    /// </summary>
    private readonly ConcurrentDictionary<string, Lazy<UserInfo?>> userInfoBySid = new();
    private readonly IDomainResolver domainResolver;
    private readonly ILocalizationService<LocalizationResources> localizationService;

    public UserStore(IDomainResolver domainResolver, ILocalizationService<LocalizationResources> localizationService)
    {
        this.domainResolver = domainResolver;
        this.localizationService = localizationService;
    }

    public IQueryable<T> GetUsersQuery<T>(bool includeDeleted = false) where T : User
    {
        return includeDeleted ? Query.All<T>() : Query.All<T>().Where(user => user.Deleted == false);
    }

    public bool TryGetUser<T>(long id, [NotNullWhen(true)] out T? user, bool includeDeleted = false) where T : User
    {
        // SingleOrDefault throws if more than one user matches, rather than picking one.
        user = GetUsersQuery<T>(includeDeleted).SingleOrDefault(user => user.Id == id);
        return user is not null;
    }

    public bool TryGetUserBySid<T>(string userSid, [NotNullWhen(true)] out T? user, bool includeDeleted = false) where T : User
    {
        user = GetUsersQuery<T>(includeDeleted).SingleOrDefault(usr => usr.SID == userSid);
        return user is not null;
    }

    public T GetUser<T>(long id, bool includeDeleted = false) where T : User
    {
        // The not-found message carries no id. The SID variant below passes the SID into its
        // message.
        return TryGetUser(id, out T? user, includeDeleted) ? user : throw new InvalidOperationException(localizationService.Translate(LocalizationResources.userNotFound));
    }

    public T GetUserBySid<T>(string userSid, bool includeDeleted = false) where T : User
    {
        return TryGetUserBySid(userSid, out T? user, includeDeleted) ? user : throw new InvalidOperationException(localizationService.Translate(LocalizationResources.user0NotFound, userSid));
    }

    /// <summary>
    /// Resolving the SID always runs a query, even if that SID is already cached. Only the UserInfo
    /// build is cached. includeDeleted also filters this query, so a deleted user stops here when
    /// the flag is off.
    /// </summary>
    public bool TryGetUserInfo(long id, [NotNullWhen(true)] out UserInfo? userInfo, bool includeDeleted = false, Session? externalSession = null)
    {
        var userSid = GetUserSidById(id, includeDeleted, externalSession);
        if (userSid == null)
        {
            userInfo = null;
            return false;
        }
        return TryGetUserInfoBySid(userSid, out userInfo, includeDeleted, externalSession);
    }

    public bool TryGetUserInfoBySid(string userSid, [NotNullWhen(true)] out UserInfo? userInfo, bool includeDeleted = false, Session? externalSession = null)
    {
        // A null or empty SID throws instead of returning false.
        ArgumentException.ThrowIfNullOrEmpty(userSid);

        // The cache key is the SID alone, so only the first caller's externalSession is used to
        // build the entry. Later callers' sessions are ignored until the entry is invalidated.
        userInfo = userInfoBySid.GetOrAdd(userSid, key => BuildLazyUserInfo(key, externalSession)).Value;
        if (userInfo is null)
        {
            return false;
        }
        // Deleted users are cached like any other and hidden here. A call with includeDeleted true
        // can therefore reuse an entry created by a call without it.
        if (userInfo.Deleted && !includeDeleted)
        {
            userInfo = null;
        }
        return userInfo is not null;
    }

    public UserInfo GetUserInfo(long id, bool includeDeleted = false, Session? externalSession = null)
    {
        return TryGetUserInfo(id, out var userInfo, includeDeleted, externalSession) ? userInfo : throw new InvalidOperationException(localizationService.Translate(LocalizationResources.userNotFound));
    }

    public UserInfo GetUserInfoBySid(string userSid, bool includeDeleted = false, Session? externalSession = null)
    {
        return TryGetUserInfoBySid(userSid, out var userInfo, includeDeleted, externalSession) ? userInfo : throw new InvalidOperationException(localizationService.Translate(LocalizationResources.user0NotFound, userSid));
    }

    public void Invalidate(string userSid)
    {
        // Removing an entry that another thread is still evaluating does not stop that thread,
        // which still gets its result.
        userInfoBySid.TryRemove(userSid, out _);
    }

    public void Invalidate()
    {
        userInfoBySid.Clear();
    }

    private string? GetUserSidById(long id, bool includeDeleted = false, Session? externalSession = null)
    {
        Session? internalSession = null;
        SessionScope? sessionScope = null;
        TransactionScope? transactionScope = null;
        try
        {
            // Order of choice: the given session, then Session.Current, then a new session from
            // the domain. A disposed session counts as none.
            var session = externalSession ?? Session.Current;
            if (session == null || session.IsDisposed)
            {
                internalSession = domainResolver.Demand().OpenSession();
                session = internalSession;
            }

            // A borrowed session is activated or given a transaction only if it lacks one, and
            // only those scopes are disposed afterwards.
            if (!session.IsActive)
            {
                sessionScope = session.Activate();
            }
            if (session.Transaction == null)
            {
                transactionScope = session.OpenTransaction();
            }
            
            return GetUsersQuery<User>(includeDeleted)
                .Where(user => user.Id == id)
                .Select(user => user.SID)
                .FirstOrDefault();
        }
        finally
        {
            // Disposal runs in reverse order of creation: transaction, then activation scope, then
            // the owned session. A session that was passed in is never disposed.
            transactionScope?.Dispose();
            sessionScope?.Dispose();
            internalSession?.Dispose();
        }
    }
    
    private Lazy<UserInfo?> BuildLazyUserInfo(string userSid, Session? externalSession = null)
    {
        return new Lazy<UserInfo?>(() => 
        {
            UserInfo? userInfo = null;
            Session? internalSession = null;
            SessionScope? sessionScope = null;
            TransactionScope? transactionScope = null;
            try
            {
                var session = externalSession ?? Session.Current;
                if (session == null || session.IsDisposed)
                {
                    internalSession = domainResolver.Demand().OpenSession();
                    session = internalSession;
                }

                if (!session.IsActive)
                {
                    sessionScope = session.Activate();
                }
                if (session.Transaction == null)
                {
                    transactionScope = session.OpenTransaction();
                }

                // includeDeleted is always true here so the cached entry also covers deleted
                // users. TryGetUserInfoBySid does the filtering.
                userInfo = TryGetUserBySid<User>(userSid, out var user, true)
                    ? new UserInfo(user)
                    : null;
            }
            catch 
            {
                // Any exception during the build, including a failed session open, yields null
                // instead of propagating.
                userInfo = null;
            }
            finally
            {
                transactionScope?.Dispose();
                sessionScope?.Dispose();
                internalSession?.Dispose();
                // A null result removes the entry, so misses and failures are not cached and the
                // next lookup for that SID queries again. The current caller still receives null.
                if (userInfo is null)
                {
                    Invalidate(userSid);
                }
            }
            return userInfo;
        }, isThreadSafe: true);
    }
}
