/*
 * Authenticates from the first value of the "apiToken" header. ITokenPermissionsService extracts a
 * user SID from that value, and a ticket is issued for it. A missing header, a null value, or no
 * SID leads to NoResult. DefaultAuthenticationHandler tries this handler last, after Microservice
 * has already rejected the same header.
 */
using System.Linq;
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security.Authentication;

public class TemporaryTokenAuthenticationHandler(
    IOptionsMonitor<TemporaryTokenAuthenticationOptions> options,
    ILoggerFactory                                       logger,
    UrlEncoder                                           encoder)
    : AuthenticationHandler<TemporaryTokenAuthenticationOptions>(options, logger, encoder)
{
    protected override Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        // HACK: Вход возможен только когда домен собран
        if (!SessionManager.DomainIsReady)
        {
            return Task.FromResult(AuthenticateResult.NoResult());
        }

        if (Context.Request.Headers.TryGetValue(TemporaryTokenAuthenticationOptions.ApiTokenKey, out var headerApiToken))
        {
            var apiToken = headerApiToken.FirstOrDefault();
            if (apiToken != null)
            {
                var tokenPermissionsService = Context.RequestServices.GetRequiredService<ITokenPermissionsService>();
                var userSid = tokenPermissionsService.ExtractUserSidFromApiTokenHeader(apiToken);
                if (userSid != null)
                {
                    var ticket = AuthenticationTicketFactory.CreateTicket(userSid, TemporaryTokenAuthenticationOptions.Scheme);

                    return Task.FromResult(AuthenticateResult.Success(ticket));
                }
            }
        }

        return Task.FromResult(AuthenticateResult.NoResult());
    }
}
