/*
 * Scheme names shared by the authentication setup: the default handler's scheme and the cookie
 * scheme used with OpenID Connect sign-in.
 */
using Microsoft.AspNetCore.Authentication;

namespace Lanlafen.Aldelin.Host.Security.Authentication;

public class DefaultSchemeOptions : AuthenticationSchemeOptions
{
    public const string Name = "DefaultAuthScheme";
    public const string OpenIdCookieScheme = "OpenIdCookie";
}
