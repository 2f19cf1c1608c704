/*
 * Registers TemporaryTokenAuthenticationHandler under the "TemporaryToken" scheme name, with no
 * options configured.
 */
using Microsoft.AspNetCore.Authentication;

namespace Lanlafen.Aldelin.Host.Security.Authentication;

public static class TemporaryTokenAuthenticationExtension
{
    public static AuthenticationBuilder AddTemporaryToken(this AuthenticationBuilder authenticationBuilder)
    {
        // The literal must match TemporaryTokenAuthenticationOptions.Scheme.
        return authenticationBuilder.AddScheme<TemporaryTokenAuthenticationOptions, TemporaryTokenAuthenticationHandler>("TemporaryToken", default!);
    }
}
