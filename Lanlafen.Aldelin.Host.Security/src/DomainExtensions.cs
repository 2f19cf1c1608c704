using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security;

/// <summary>
///     Provides extension methods for the <see cref="Domain" /> class to support impersonation in sessions.
///     Assumes the caller has already configured the Domain object as they would for OpenSession.
/// </summary>
/// <remarks>These extensions simplify the process of creating impersonated sessions tailored to user context.</remarks>
public static class DomainExtensions
{
    /// <summary>
    ///     Opens an impersonated session for the specified user.
    /// </summary>
    /// <param name="domain">The domain extended by this method, used to initialize the session.</param>
    /// <param name="userInfo">User info to impersonate.</param>
    /// <param name="sessionType">The type of session to open.</param>
    /// <returns>A new session that impersonates the specified user.</returns>
    public static ImpersonatedSession OpenUserSession(this Domain domain, UserInfo userInfo, SessionType sessionType = SessionType.User)
    {
        // The caller owns the returned session and must dispose it. Disposing it disposes both the
        // localization scope and the underlying session.
        return domain.OpenSession(sessionType).Impersonate(userInfo);
    }

    /// <summary>
    ///     Opens a System session impersonating the built-in system user, the session UpdateSessionExecutor runs its work in.
    /// </summary>
    public static ImpersonatedSession OpenUpdateSession(this Domain domain)
    {
        var session = domain.OpenSession(SessionType.System);
        var systemUser = session.ExecuteNonTransactionally(() => new UserInfo(session.Query.All<User>().Single(x => x.SID == User.SystemUser)));
        return session.Impersonate(systemUser);
    }
}
