/*
 * Registers the "Basic" scheme with BasicAuthenticationHandler and leaves every option at its
 * default.
 */
using Microsoft.AspNetCore.Authentication;

namespace Lanlafen.Aldelin.Host.Security.Authentication;

public static class BasicAuthenticationExtension
{
    public static AuthenticationBuilder AddBasic(this AuthenticationBuilder authenticationBuilder)
    {
        return authenticationBuilder.AddScheme<BasicAuthenticationOptions, BasicAuthenticationHandler>(BasicAuthenticationOptions.Scheme, options => { });
    }
}
