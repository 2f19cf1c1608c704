/*
 * Authorization filter that runs the base authorize check and then returns 403 Forbid for any
 * request whose identity's authentication type is not exactly "IdentityProvider".
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Lanlafen.Aldelin.Host.Security.Authentication;

public class AllowIdentityProviderAttribute : AuthorizeAttribute, IAuthorizationFilter
{
    public void OnAuthorization(AuthorizationFilterContext context)
    {
        // The comparison is case-sensitive, so identities from other schemes, such as Basic, are
        // forbidden rather than challenged.
        if (context.HttpContext.User.Identity.AuthenticationType != "IdentityProvider")
        {
            context.Result = new ForbidResult();
        }
    }
}
