using DORSANEX.Core.Exceptions;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;

namespace Lanlafen.Aldelin.Host.Security;

/// <summary>
///     Provides extension methods for session impersonation within a Lanlafen session.
///     Allows the creation of an impersonated session under a specific user.
/// </summary>
/// <remarks>
///     This class is used to manage sessions where actions can be performed on behalf of another user,
///     facilitating administrative tasks and access control.
/// </remarks>
public static class SessionExtensions
{
    /// <summary>
    /// Returns the context that Impersonate attached to the session, so a session that was never
    /// impersonated yields no context.
    /// </summary>
    public static ImpersonationContext GetImpersonationContext(this Session session)
    {
        return session.Extensions.Get<ImpersonationContext>();
    }

    /// <summary>
    /// Attaches the context to the session first, so lookups through GetImpersonationContext see
    /// the impersonated user. The constructor throws for deactivated or deleted users.
    /// </summary>
    public static ImpersonatedSession Impersonate(this Session session, UserInfo userInfo)
    {
        var context = new ImpersonationContext(session, userInfo);
        session.Extensions.Set(context);
        return new ImpersonatedSession(session, context);
    }
}
