/*
 * Decides who the caller is by trying other authentication schemes in a fixed order and returning
 * the first one that succeeds: Cookies, OpenIdConnect, Basic, Microservice, IdentityProvider, then
 * TemporaryToken. Cookie and OpenId results are checked again against local users through
 * ISecurityService before a ticket is issued. The other schemes' results are passed through
 * unchanged. When an OpenId sign-in has no matching local user, the display name is kept in a
 * field so that HandleChallengeAsync can redirect to the login page with a translated error
 * message.
 */
using System;
using System.Security.Claims;
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using DORSANEX.Core.Localization;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.Identity.Web;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security.Authentication;

public class DefaultAuthenticationHandler : AuthenticationHandler<DefaultSchemeOptions>
{
    /// <summary>
    /// Written by HandleAuthenticateAsync when OpenId succeeds without a local user, and read by
    /// HandleChallengeAsync on the same handler instance; while it is null or empty, the challenge
    /// is a plain redirect.
    /// </summary>
    private string                             microsoftUserNotFound;
    private readonly ILocalizationService<LocalizationResources> localization;
    private readonly ILogger<DefaultAuthenticationHandler>       logger;

    /// <summary>
    /// Maps the external principal's object id to a local user. Returns null when no user is found
    /// or the user is deactivated, so the caller can report the missing account.
    /// </summary>
    private AuthenticationTicket AuthenticateOpenId(AuthenticateResult authenticateResult)
    {
        var systemSessionExecutor = Context.RequestServices.GetRequiredService<ISystemSessionExecutor>();

        // The lookup runs inside a system session. The lambda returns only the SID, and the ticket
        // is built outside it.
        var principalSid = systemSessionExecutor.Execute(() =>
        {
            var securityService = Context.RequestServices.GetRequiredService<ISecurityService>();
            var user = securityService.GetUserByExtension(authenticateResult.Principal?.GetObjectId());

            // Проверка необходима, чтобы в случае отсутстсвия пользователя
            // не создавался аккаунт по умолчанию. Отсутствие пользователя обрабатывается
            // в HandleChallengeAsync
            if (user == null || user.Deactivated)
            {
                return null;
            }

            return user.SID;
        });

        return principalSid == null ? null : AuthenticationTicketFactory.CreateTicket(principalSid, "OpenIdConnect");
    }

    /// <summary>
    /// Issues a ticket only if the cookie principal has a name and ISecurityService still allows
    /// that name to log in. This drops cookies that remain valid for users who have since been
    /// blocked.
    /// </summary>
    private AuthenticationTicket AuthenticateCookie(AuthenticateResult authenticateResult)
    {
        var userName = authenticateResult.Principal?.Identity?.Name;

        if (userName == null)
        {
            return null;
        }

        var securityService = Context.RequestServices.GetRequiredService<ISecurityService>();

        // The refusal reason from the out parameter is discarded; the caller only sees null.
        if (!securityService.IsUserAllowedToLogin(userName, out _))
        {
            return null;
        }

        return AuthenticationTicketFactory.CreateTicket(userName, "Cookies");
    }

    /// <summary>
    /// Order matters: each later scheme is tried only if the earlier ones did not succeed. A
    /// successful cookie or OpenId result that fails the local checks returns NoResult at once,
    /// without trying the remaining schemes.
    /// </summary>
    protected override async Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        // HACK: Вход возможен только когда домен собран
        if (!SessionManager.DomainIsReady)
        {
            return AuthenticateResult.NoResult();
        }

        var cookieAuthenticateResult = await Context.AuthenticateAsync(CookieAuthenticationDefaults.AuthenticationScheme);

        // The scheme check ensures that only a ticket issued under the "Cookies" scheme takes this
        // path.
        if (cookieAuthenticateResult.Succeeded && cookieAuthenticateResult.Ticket.AuthenticationScheme == "Cookies")
        {
            if (AuthenticateCookie(cookieAuthenticateResult) is { } ticket)
            {
                return AuthenticateResult.Success(ticket);
            }

            return AuthenticateResult.NoResult();
        }

        var openIdAuthenticateResult = await Context.AuthenticateAsync("OpenIdConnect");

        if (openIdAuthenticateResult.Succeeded)
        {
            if (AuthenticateOpenId(openIdAuthenticateResult) is { } ticket)
            {
                return AuthenticateResult.Success(ticket);
            }

            // Saves the name for HandleChallengeAsync before giving up, so the redirect can tell
            // the user which external account was not matched.
            microsoftUserNotFound = openIdAuthenticateResult.Principal.GetDisplayName();
            logger.LogWarning("Local user corresponding to Microsoft account {MicrosoftAccount} not found", microsoftUserNotFound);
            return AuthenticateResult.NoResult();
        }

        var authenticateResult = await Context.AuthenticateAsync("Basic");

        if (authenticateResult.Succeeded)
        {
            return authenticateResult;
        }

        // Microservice and TemporaryToken both read the "apiToken" header. A value that matches an
        // application security token is handled here, and any other value falls through to
        // TemporaryToken.
        var microserviceAuthenticateResult = await Context.AuthenticateAsync("Microservice");

        if (microserviceAuthenticateResult.Succeeded)
        {
            return microserviceAuthenticateResult;
        }

        var identityProviderAuthenticateResult = await Context.AuthenticateAsync("IdentityProvider");

        if (identityProviderAuthenticateResult.Succeeded)
        {
            return identityProviderAuthenticateResult;
        }

        var temporaryTokenAuthenticateResult = await Context.AuthenticateAsync("TemporaryToken");

        if (temporaryTokenAuthenticateResult.Succeeded)
        {
            return temporaryTokenAuthenticateResult;
        }

        return AuthenticateResult.NoResult();
    }

    /// <summary>
    /// API requests get a bare 401 instead of a redirect. Browser requests go to the login page,
    /// with an error message if an OpenId user was not matched.
    /// </summary>
    protected override Task HandleChallengeAsync(AuthenticationProperties properties)
    {
        // This is a segment match: "/api" and "/api/orders" get 401, while "/apiary" is
        // redirected.
        if (Context.Request.Path.StartsWithSegments(new PathString("/api")))
        {
            Context.Response.StatusCode = 401;
        }
        else if (!string.IsNullOrEmpty(microsoftUserNotFound))
        {
            // The translated text is URL-encoded so that spaces or '&' in the display name cannot
            // break the query string.
            var message = UrlEncoder.Encode(localization.Translate("microsoftUser0NotFound", microsoftUserNotFound));
            Context.Response.Redirect($"/Account/Login?errorMessage={message}");
        }
        else
        {
            Context.Response.Redirect("/Account/Login");
        }
        return Task.CompletedTask;
    }

    public DefaultAuthenticationHandler(
        IOptionsMonitor<DefaultSchemeOptions>               options,
        ILoggerFactory                                      loggerFactory,
        UrlEncoder                                          encoder,
        ILocalizationService<LocalizationResources> localization,
        ILogger<DefaultAuthenticationHandler>               logger) : base(options, loggerFactory, encoder)
    {
        this.localization = localization;
        this.logger       = logger;
    }
}
