/*
 * Builds an AuditActionContext from the current ASP.NET Core HttpContext for audit processing.
 */
using Microsoft.AspNetCore.Http;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IAuditActionContextGetter
    {
        AuditActionContext GetContext(HttpContext httpContext);
    }
}
