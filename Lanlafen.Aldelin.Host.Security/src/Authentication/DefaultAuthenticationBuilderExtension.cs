/*
 * Authentication builder extensions. AddDefault registers DefaultAuthenticationHandler under
 * DefaultAuthScheme with no options setup. AddMicrosoftSso adds Microsoft Identity web-app sign-in
 * under the "OpenIdConnect" scheme with the "OpenIdCookie" cookie scheme, then registers custom
 * options monitors for the Microsoft Identity and OpenID Connect options.
 */
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Microsoft.Identity.Web;

namespace Lanlafen.Aldelin.Host.Security.Authentication;

public static class DefaultAuthenticationBuilderExtension
{
    public static AuthenticationBuilder AddDefault(this AuthenticationBuilder authenticationBuilder)
    {
        return authenticationBuilder
            .AddScheme<DefaultSchemeOptions, DefaultAuthenticationHandler>(DefaultSchemeOptions.Name, null);
    }

    public static AuthenticationBuilder AddMicrosoftSso(this AuthenticationBuilder authenticationBuilder)
    {
        // The configure delegate sets nothing here.
        _ = authenticationBuilder
            .AddMicrosoftIdentityWebApp(config => {
                    
                },
                null,
                "OpenIdConnect",
                DefaultSchemeOptions.OpenIdCookieScheme);

        // These singletons are added after AddMicrosoftIdentityWebApp. When a single service is
        // resolved, the container returns the last registration, so these monitors supply the
        // options.
        _ = authenticationBuilder.Services
            .AddSingleton<IOptionsMonitor<MicrosoftIdentityOptions>, MicrosoftIdentityOptionsMonitor>()
            .AddSingleton<IOptionsMonitor<OpenIdConnectOptions>, OpenIdConnectOptionsMonitor>();

        return authenticationBuilder;
    }
}
