/*
 * Builds Microsoft identity options on demand from settings held in
 * MicrosoftIdentitySettingsCache, instead of binding them at startup. Each call to Get creates a
 * fresh options object with the tenant-specific authority, an AAD issuer validator and a
 * ticket-received handler. That handler looks up the local user by object id, records the sign-in
 * through ISecuritySignInService, and calls CookieSignInService.SignOutAsync when the user exists.
 * Before SessionManager reports the domain as ready, there are no settings, so ClientId and
 * TenantId are null.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Microsoft.Identity.Web;
using Microsoft.Identity.Web.Resource;
using Microsoft.IdentityModel.Tokens;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security.IdentityProviders;

namespace Lanlafen.Aldelin.Host.Security.Authentication;

public class MicrosoftIdentityOptionsMonitor(IServiceProvider serviceProvider) : IOptionsMonitor<MicrosoftIdentityOptions>
{
    /// <summary>
    /// Passes a null name, so CurrentValue and every named Get produce the same options.
    /// </summary>
    public MicrosoftIdentityOptions CurrentValue => Get(null);

    private MicrosoftIdentitySettingsDto GetSettings()
    {
        if (!SessionManager.DomainIsReady)
        {
            return null;
        }

        // The cache is resolved on every call, so each options object reflects whatever settings
        // the cache holds at that moment.
        var microsoftIdentitySettingsCache = serviceProvider.GetService<MicrosoftIdentitySettingsCache>();

        var settings = microsoftIdentitySettingsCache.Settings;

        return settings;
    }

    public MicrosoftIdentityOptions Get(string name)
    {
        var settings = GetSettings();

        var options = new MicrosoftIdentityOptions
        {
            ClientId    = settings?.ClientId,
            Instance    = "https://login.microsoftonline.com/",
            TenantId    = settings?.TenantId,
            Prompt      = "select_account",
            SignInScheme = "OpenIdCookie"
        };

        // Depends on Instance and TenantId being set first, which the initializer above does.
        options.Authority                           = BuildAuthority(options);
        // The "preferred_username" claim becomes Identity.Name; DefaultAuthenticationHandler reads
        // it through GetDisplayName for its warning.
        options.TokenValidationParameters.NameClaimType = "preferred_username";

        var factory = serviceProvider.GetRequiredService<MicrosoftIdentityIssuerValidatorFactory>();
        options.TokenValidationParameters.IssuerValidator = new IssuerValidator(factory.GetAadIssuerValidator(options.Authority).Validate);
        options.Events.OnTicketReceived                   = OnTicketReceivedAsync;
        return options;
    }

    /// <summary>
    /// Builds an error model when the object id has no local user and a success model otherwise,
    /// and registers it in both cases. Only a found user triggers the cookie sign-out. This check
    /// does not look at Deactivated; AuthenticateOpenId does that.
    /// </summary>
    private Task OnTicketReceivedAsync(TicketReceivedContext ctx)
    {
        var executor = ctx.HttpContext.RequestServices.GetRequiredService<ISystemSessionExecutor>();

        var result = executor.Execute(() =>
        {
            var securityService = ctx.HttpContext.RequestServices.GetRequiredService<ISecurityService>();
            var user = securityService.GetUserByExtension(ctx.Principal.GetObjectId());

            var model = user == null
                ? new SecuritySignInModel { Errors = [$"User with objectId {ctx.Principal.GetObjectId()} not found"] }
                : new SecuritySignInModel { Result = new SecuritySignInResult { Id = user.Id, IsAuth = true, Sid = user.SID } };

            var securitySignInService = ctx.HttpContext.RequestServices.GetRequiredService<ISecuritySignInService>();
            securitySignInService.RegisterMicrosoftSignInAsync(model);

            return user != null;
        });

        if (result)
        {
            var cookie = ctx.HttpContext.RequestServices.GetRequiredService<CookieSignInService>();
            return cookie.SignOutAsync(ctx.HttpContext);
        }

        return Task.CompletedTask;
    }

    internal static string BuildAuthority(MicrosoftIdentityOptions options)
    {
        var baseUri = new Uri(options.Instance);
        var version = options.TenantId;
        var relative = new PathString(baseUri.PathAndQuery + version + "/v2.0");
        return new Uri(baseUri, relative).ToString();
    }

    /// <summary>
    /// Returns no registration, so listeners are never notified; callers get changes by calling Get
    /// again.
    /// </summary>
    public IDisposable OnChange(Action<MicrosoftIdentityOptions, string> listener) => null;
}
