/*
 * Holds the scheme name and the request header that carries the application token.
 */
using Microsoft.AspNetCore.Authentication;

namespace Lanlafen.Aldelin.Host.Security.Authentication;

public class MicroserviceAuthenticationOptions : AuthenticationSchemeOptions
{
    public const string Scheme = "Microservice";
    /// <summary>
    /// TemporaryTokenAuthenticationOptions uses the same header name, so one header value is
    /// offered to both handlers.
    /// </summary>
    public const string ApiTokenKey = "apiToken";
}
