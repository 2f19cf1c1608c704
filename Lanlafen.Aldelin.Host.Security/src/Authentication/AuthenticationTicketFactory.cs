/*
 * Builds a principal from a user SID and wraps it in a ticket whose scheme name is the same
 * authentication type given to the principal.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Authentication;

namespace Lanlafen.Aldelin.Host.Security.Authentication;

public static class AuthenticationTicketFactory
{
    public static AuthenticationTicket CreateTicket(string userSid, string authenticationType)
    {
        var principal = PrincipalFactory.CreatePrincipal(userSid, authenticationType);
        return new AuthenticationTicket(principal, authenticationType);
    }
}
