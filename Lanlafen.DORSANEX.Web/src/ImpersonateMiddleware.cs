/*
 * Impersonates the request's user in the current ORM session once the domain is ready, then
 * continues the pipeline. SignalR requests skip this step. A missing SID, or a user the store
 * cannot find, leaves the session as it was.
 */
using System;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using Microsoft.Extensions.DependencyInjection;

namespace Lanlafen.DORSANEX.Web
{
    internal class ImpersonateMiddleware : IMiddleware
    {
        public async Task InvokeAsync(HttpContext context, RequestDelegate next)
        {
            if (context.IsSignalRRequest())
            {
                await next(context);
                return;
            }

            if (Lanlafen.Aldelin.Host.Base.SessionManager.DomainIsReady)
            {
                var userSID = context.GetUserSID();
                if (!string.IsNullOrEmpty(userSID))
                {
                    var users = context.RequestServices.GetRequiredService<IUserStore>();
                    // Only a successful lookup leads to impersonation; a failed lookup is not
                    // treated as an error.
                    if (users.TryGetUserInfoBySid(userSID, out var userInfo, false))
                        Session.Demand().Impersonate(userInfo);
                }
            }

            await next(context);
        }
    }
}
