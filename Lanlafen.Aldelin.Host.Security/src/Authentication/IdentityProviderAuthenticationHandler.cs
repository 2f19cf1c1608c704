/*
 * Authenticates requests that carry a Bearer token in the Authorization header. The token is
 * validated through IdentityProviderTokenHandler, and the resulting principal is stored in the
 * request-scoped HttpContextIdentityProviderSupplier. The request is then authenticated as
 * User.SystemUser, not as a user tied to the token. A missing header, a non-Bearer header, a token
 * that fails validation, or a failure while storing the principal all produce NoResult.
 */
using System;
using System.Security.Claims;
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Primitives;
using Microsoft.Net.Http.Headers;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security.IdentityProviders;

namespace Lanlafen.Aldelin.Host.Security.Authentication;

public class IdentityProviderAuthenticationHandler(
    IOptionsMonitor<IdentityProviderAuthenticationOptions> options,
    ILoggerFactory                                         loggerFactory,
    UrlEncoder                                             encoder,
    IdentityProviderTokenHandler                  tokenHandler,
    ILogger<IdentityProviderAuthenticationHandler> logger)
    : AuthenticationHandler<IdentityProviderAuthenticationOptions>(options, loggerFactory, encoder)
{
    /// <summary>
    /// Includes the trailing space, so slicing by its length (7) drops both the word and the
    /// separator.
    /// </summary>
    private const string Bearer = "Bearer ";

    protected override async Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        // HACK: Вход возможен только когда домен собран
        if (!SessionManager.DomainIsReady)
        {
            return AuthenticateResult.NoResult();
        }

        if (Context.Request.Headers[HeaderNames.Authorization] != StringValues.Empty)
        {
            var authorization = Context.Request.Headers.Authorization.ToString();
            // The comparison ignores case: "bearer abc " is accepted and becomes the token "abc"
            // after slicing and Trim.
            if (!authorization.StartsWith(Bearer, StringComparison.OrdinalIgnoreCase))
            {
                return AuthenticateResult.NoResult();
            }

            var token = authorization[Bearer.Length..].Trim();
            var principal = await tokenHandler.ValidateTokenAsync(token);
            if (principal != null)
            {
                var accessor = Context.RequestServices.GetRequiredService<HttpContextIdentityProviderSupplier>();
                try
                {
                    // Other code reads the identity provider from this request-scoped supplier. If
                    // storing it throws, the error is logged and authentication yields NoResult
                    // instead of failing the request.
                    accessor.Set(principal);
                }
                catch (Exception e)
                {
                    logger.LogError(e, "Error getting identity provider from context");
                    return AuthenticateResult.NoResult();
                }

                // Every valid token maps to User.SystemUser; the principal's own claims reach
                // later code only through the supplier.
                var ticket = AuthenticationTicketFactory.CreateTicket(User.SystemUser, IdentityProviderAuthenticationOptions.Scheme);
                return AuthenticateResult.Success(ticket);
            }
        }

        return AuthenticateResult.NoResult();
    }
}
