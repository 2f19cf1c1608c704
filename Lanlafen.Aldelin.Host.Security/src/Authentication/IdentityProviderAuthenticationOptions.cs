/*
 * Holds the scheme name used for identity-provider tickets.
 */
using Microsoft.AspNetCore.Authentication;

namespace Lanlafen.Aldelin.Host.Security.Authentication;

public class IdentityProviderAuthenticationOptions : AuthenticationSchemeOptions
{
    /// <summary>
    /// Must equal the literal passed to AddScheme in AddIdentityProvider.
    /// </summary>
    public const string Scheme = "IdentityProvider";
}
