/*
 * Authenticates a request from the "apiToken" header by treating its first value as a GUID. It
 * looks for an ApplicationLogin whose security token equals that GUID, inside a system session. If
 * a match is found, a ticket is issued for the SID of the login's user.
 */
using System;
using System.Linq;
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security.Authentication;

public class MicroserviceAuthenticationHandler(
    IOptionsMonitor<MicroserviceAuthenticationOptions> options,
    ILoggerFactory                                     logger,
    UrlEncoder                                         encoder,
    ISecurityService                                   securityService)
    : AuthenticationHandler<MicroserviceAuthenticationOptions>(options, logger, encoder)
{
    protected override Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        // HACK: Вход возможен только когда домен собран
        if (!SessionManager.DomainIsReady)
        {
            return Task.FromResult(AuthenticateResult.NoResult());
        }

        // Only the first header value is used. An empty header collection gives null and falls
        // through to NoResult.
        if (Context.Request.Headers.TryGetValue(MicroserviceAuthenticationOptions.ApiTokenKey, out var headerApiToken))
        {
            var tokenValue = headerApiToken.FirstOrDefault();
            if (tokenValue != null)
            {
                var systemSessionExecutor = Context.RequestServices.GetRequiredService<ISystemSessionExecutor>();

                var result = systemSessionExecutor.Execute(() =>
                {
                    // The result is ignored on purpose. A value that does not parse leaves
                    // secureKey as Guid.Empty, and the predicate below then matches no login. For
                    // example, "abc" gives null here.
                    Guid.TryParse(tokenValue, out var secureKey);
                    return Query.All<ApplicationLogin>()
                        .FirstOrDefault(l => secureKey != Guid.Empty  && l.ApplicationSecurityToken == secureKey)?.User?.SID;
                });

                // Null covers all of these cases: no matching login, a login with no user, and a
                // user with no SID.
                if (result != null)
                {
                    var ticket = AuthenticationTicketFactory.CreateTicket(result, MicroserviceAuthenticationOptions.Scheme);
                    return Task.FromResult(AuthenticateResult.Success(ticket));
                }
            }
        }

        return Task.FromResult(AuthenticateResult.NoResult());
    }
}
