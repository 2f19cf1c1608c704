/*
 * Registers IdentityProviderAuthenticationHandler under the "IdentityProvider" scheme name,
 * without configuring any options.
 */
using Microsoft.AspNetCore.Authentication;

namespace Lanlafen.Aldelin.Host.Security.Authentication;

public static class IdentityProviderAuthenticationExtension
{
    public static AuthenticationBuilder AddIdentityProvider(this AuthenticationBuilder authenticationBuilder)
    {
        // The literal must match IdentityProviderAuthenticationOptions.Scheme and the name
        // DefaultAuthenticationHandler forwards to.
        return authenticationBuilder.AddScheme<IdentityProviderAuthenticationOptions, IdentityProviderAuthenticationHandler>("IdentityProvider", default!);
    }
}
