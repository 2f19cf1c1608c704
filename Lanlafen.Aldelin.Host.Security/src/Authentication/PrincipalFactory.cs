/*
 * Builds a single-claim principal whose identity name is a security identifier.
 */
using System.Security.Claims;

namespace Lanlafen.Aldelin.Host.Security.Authentication;

public static class PrincipalFactory
{
    public static ClaimsPrincipal CreatePrincipal(string sid, string authenticationType)
    {
        var claims = new[]
                     {
                         new Claim(ClaimTypes.Sid, sid)
                     };

        // Using ClaimTypes.Sid as the name claim type makes Identity.Name return the sid; for
        // example, sid "S-1" gives Name "S-1".
        var claimsIdentity = new ClaimsIdentity(claims, authenticationType, ClaimTypes.Sid, null);

        return new ClaimsPrincipal(claimsIdentity);
    }
}
