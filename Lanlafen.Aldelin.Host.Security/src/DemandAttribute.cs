/*
 * Action filter that gates an MVC action on permissions held by the user impersonated in the
 * current ORM session. It first requires an impersonation context and answers 401 if there is
 * none. The action then runs if the user holds any one of the listed permissions; otherwise the
 * filter returns a 403 naming the permissions that were required.
 */
using System;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security;

public class DemandAttribute : Attribute, IAsyncActionFilter
{
    public string[] PermissionIds { get; }

    /// <summary>
    /// Taking pid separately guarantees at least one id: for example, [Demand("a", "b")] yields
    /// ["a", "b"].
    /// </summary>
    public DemandAttribute(string pid, params string[] pids)
    {
        PermissionIds = new[] { pid }.Concat(pids).ToArray();
    }

    public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
    {
        var currentUserSid = SessionExtensions.GetImpersonationContext(Session.Current)?.UserSID;
        if (currentUserSid == null)
        {
            context.Result = new ObjectResult(ResourceManager.GetString("accessDenied")) { StatusCode = 401 };
            return;
        }

        var securityPermissionService = context.HttpContext.RequestServices.GetRequiredService<ISecurityPermissionService>();
            
        // The check is an OR: Any stops at the first permission the user holds.
        bool isAllowed = PermissionIds.Any(pid => securityPermissionService.IsSubjectHasPermission(currentUserSid, pid));
        if (isAllowed)
        {
            await next.Invoke();
        }
        else
        {
            var securityWrapper = context.HttpContext.RequestServices.GetRequiredService<ISecurityWrapper>();
            // When a permission has no name, its raw id appears in the message instead.
            string requiredPermissions = string.Join(", ", PermissionIds.Select(pid => securityWrapper.GetPermissionName(pid) ?? pid));
            context.Result = new ObjectResult(new { Error = ResourceManager.GetString("insufficientPermissions0", requiredPermissions) }) { StatusCode = 403 };
        }
    }
}
