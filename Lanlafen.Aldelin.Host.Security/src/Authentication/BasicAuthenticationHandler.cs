/*
 * HTTP Basic authentication handler. It decodes the Authorization header, checks the user name and
 * password through the security service inside a system session, and issues a ticket under the
 * "Basic" scheme. It returns NoResult, leaving the request to other schemes, when the domain is
 * not ready, the header is absent, the scheme is not Basic, or the decoded text has no colon. It
 * returns Fail when the Base64 is malformed or missing, or when the credential lookup throws.
 */
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Primitives;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using System;
using Microsoft.Extensions.DependencyInjection;
using System.Text.Encodings.Web;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security.Authentication;

public class BasicAuthenticationOptions : AuthenticationSchemeOptions
{
    /// <summary>
    /// Serves both as the registered scheme name and as the value compared against the header
    /// scheme. The header comparison is case-sensitive, so "basic" yields NoResult.
    /// </summary>
    public const string Scheme = "Basic";
}

public class BasicAuthenticationHandler : AuthenticationHandler<BasicAuthenticationOptions>
{
    protected override Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        // No credentials are checked until the session manager reports the domain as ready.
        if (!SessionManager.DomainIsReady)
        {
            return Task.FromResult(AuthenticateResult.NoResult());
        }

        if (Request.Headers["Authorization"] == StringValues.Empty)
        {
            return Task.FromResult(AuthenticateResult.NoResult());
        }

        var authorizationHeader = AuthenticationHeaderValue.Parse(Request.Headers["Authorization"]);
        if (authorizationHeader == null || authorizationHeader.Scheme != BasicAuthenticationOptions.Scheme)
        {
            return Task.FromResult(AuthenticateResult.NoResult());
        }

        byte[] encBytes;
        try
        {
            // A header of just "Basic" has a null Parameter, which raises ArgumentNullException
            // and is turned into Fail.
            encBytes = Convert.FromBase64String(authorizationHeader.Parameter);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentNullException)
        {
            return Task.FromResult(AuthenticateResult.Fail(e));
        }
        // Splitting at the first colon only lets passwords contain colons; for example "bob:a:b"
        // gives user "bob" and password "a:b".
        var credentials = Encoding.UTF8.GetString(encBytes).Split(new[] { ':' }, 2);
        if (credentials.Length != 2)
        {
            return Task.FromResult(AuthenticateResult.NoResult());
        }

        var userName = credentials[0];
        var password = credentials[1];

        try
        {
            var systemSession = Context.RequestServices.GetRequiredService<ISystemSessionExecutor>();
            var securityService = Context.RequestServices.GetRequiredService<ISecurityService>();
            // The lookup runs inside the system session executor, and the SID it returns becomes
            // the ticket's principal.
            var userSid = systemSession.Execute(() =>
            {
                var loginModel = new LoginModel { UserName = userName, Password = password };
                var sid = securityService.GetAuthorizedUserSID(loginModel, false);
                return sid;
            });
            var authenticationTicket = AuthenticationTicketFactory.CreateTicket(userSid, BasicAuthenticationOptions.Scheme);
            return Task.FromResult(AuthenticateResult.Success(authenticationTicket));
        }
        catch (Exception e)
        {
            // Any exception from the lookup or from building the ticket becomes a Fail result that
            // carries the exception.
            return Task.FromResult(AuthenticateResult.Fail(e));
        }
    }

    public BasicAuthenticationHandler(
        IOptionsMonitor<BasicAuthenticationOptions> options,
        ILoggerFactory logger,
        UrlEncoder encoder)
        : base(options, logger, encoder)
    {
    }
}
