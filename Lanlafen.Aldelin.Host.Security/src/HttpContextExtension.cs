/*
 * Shortcut that reads the user SID from the request's principal through the claims extension.
 */
using System.Security;
using System.Security.Claims;
using Microsoft.AspNetCore.Http;

namespace Lanlafen.Aldelin.Host.Security;

public static class HttpContextExtension
{
    public static string GetUserSID(this HttpContext context)
    {
        return context.User.GetUserSID();
    }
}
