/*
 * Registers MicroserviceAuthenticationHandler under the "Microservice" scheme name, with no
 * options configured.
 */
using Microsoft.AspNetCore.Authentication;

namespace Lanlafen.Aldelin.Host.Security.Authentication;

public static class MicroserviceAuthenticationExtension
{
    public static AuthenticationBuilder AddMicroservice(this AuthenticationBuilder authenticationBuilder)
    {
        // The literal must stay equal to MicroserviceAuthenticationOptions.Scheme.
        return authenticationBuilder.AddScheme<MicroserviceAuthenticationOptions, MicroserviceAuthenticationHandler>("Microservice", default!);
    }
}
