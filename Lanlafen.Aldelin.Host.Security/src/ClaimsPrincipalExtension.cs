using System.Security;
using System.Security.Claims;

namespace Lanlafen.Aldelin.Host.Security;

/// <summary>
///     Provides extension methods for handling user identity and principal claims in a web application context.
/// </summary>
/// <remarks>This static class offers utility methods to facilitate user management and authentication processes.
///     These methods are essential for operations that require user information from claims principals, ensuring that
///     different services can access and manipulate user identity data effectively.</remarks>
public static class ClaimsPrincipalExtension
{
    /// <summary>
    /// Returns null for a null principal or a missing identity. The identity name is used as the
    /// user SID.
    /// </summary>
    public static string GetUserSID(this ClaimsPrincipal claimsPrincipal)
    {
        if (claimsPrincipal == null)
            return null;
        return claimsPrincipal.Identity?.Name;
    }
}
