/*
 * Holds the scheme name and the header name for temporary-token authentication.
 */
using Microsoft.AspNetCore.Authentication;

namespace Lanlafen.Aldelin.Host.Security.Authentication;

public class TemporaryTokenAuthenticationOptions : AuthenticationSchemeOptions
{
    public const string Scheme = "TemporaryToken";
    /// <summary>
    /// This is the same header name that MicroserviceAuthenticationOptions uses.
    /// </summary>
    public const string ApiTokenKey = "apiToken";
}
