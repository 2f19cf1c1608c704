/*
 * Resolves and holds the id of the identity provider that issued an authenticated principal's
 * claims, once per instance. Set must be called before GetIdentityProviderId, and only once. The
 * lookup by claims runs inside ISystemSessionExecutor, and any failure there leaves the id at
 * zero. Zero serves as the "not yet set" marker throughout.
 */
using System.Security.Claims;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security.IdentityProviders;

public class HttpContextIdentityProviderSupplier
{
    private readonly ISystemSessionExecutor systemSessionExecutor;
    private readonly IdentityProviderService identityProviderService;
    /// <summary>
    /// Zero means unset. Any non-zero value blocks a second Set call and lets GetIdentityProviderId
    /// return.
    /// </summary>
    private long identityProviderId;

    public HttpContextIdentityProviderSupplier(ISystemSessionExecutor systemSessionExecutor, IdentityProviderService identityProviderService)
    {
        this.systemSessionExecutor = systemSessionExecutor;
        this.identityProviderService = identityProviderService;
    }

    public void Set(ClaimsPrincipal principal)
    {
        if (identityProviderId != 0)
        {
            throw new InvalidOperationException($"Identity provider has already been set");
        }

        if (!principal.Identity!.IsAuthenticated)
        {
            throw new ArgumentException("User is not authenticated", nameof(principal));
        }

        // At this point we need to have identity provider first and foremost
        identityProviderId = systemSessionExecutor.Execute(() =>
        {
            var providerId = identityProviderService.GetIdByClaims(principal);
            if (providerId is not null)
            {
                // A null id from the claims lookup does not store zero. It throws instead, so the
                // field is never left reset after a call.
                return (long)providerId;
            }

            throw new InvalidOperationException("IdentityProvider not found");
        });
    }

    public long GetIdentityProviderId()
    {
        if (identityProviderId != 0)
        {
            return identityProviderId;
        }

        throw new InvalidOperationException("Identity provider must be set first");
    }
}
