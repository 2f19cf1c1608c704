/*
 * Authorizes requests under /dorsanex-server. It requires an authenticated user with a SID claim
 * and the server-manage permission, and otherwise answers 401 or 403 with no body and without
 * calling next. Authorized plain HTTP requests continue with their headers untouched. Authorized
 * WebSocket requests have Authorization swapped for a bearer token from accessTokenService while
 * the rest of the pipeline runs.
 */
using System;
using System.Net.Http;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.DORSANEX.Web
{
    internal sealed class DorsanexServerProxyAuthorizationMiddleware : IMiddleware
    {
        private const string DorsanexServerProxyPath = "/dorsanex-server";
        private const string ServersPermission = DORSANEXPermission.DorsanexServerManage;
        private readonly ISecurityPermissionService securityPermissionService;
        private readonly IDorsanexServerAccessTokenService accessTokenService;

        public DorsanexServerProxyAuthorizationMiddleware(ISecurityPermissionService securityPermissionService, IDorsanexServerAccessTokenService accessTokenService)
        {
            this.securityPermissionService = securityPermissionService;
            this.accessTokenService = accessTokenService;
        }

        /// <summary>
        /// Only requests under /dorsanex-server are checked; everything else passes straight through.
        /// </summary>
        public async Task InvokeAsync(HttpContext context, RequestDelegate next)
        {
            // This is a segment match: "/dorsanex-server/x" is checked, but "/dorsanex-serverx"
            // passes through.
            if (!context.Request.Path.StartsWithSegments(DorsanexServerProxyPath))
            {
                await next(context);
                return;
            }

            var userSid = context.User.FindFirstValue(ClaimTypes.Sid);
            // A null identity counts as unauthenticated. The SID is required because both the
            // permission check and the token are keyed on it.
            if (context.User.Identity?.IsAuthenticated != true || string.IsNullOrEmpty(userSid))
            {
                context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                return;
            }

            if (!securityPermissionService.IsSubjectHasPermission(userSid, ServersPermission))
            {
                context.Response.StatusCode = StatusCodes.Status403Forbidden;
                return;
            }

            if (!context.WebSockets.IsWebSocketRequest)
            {
                await next(context);
                return;
            }

            // The header is restored in finally, even when next throws, so code running after this
            // middleware returns sees the caller's original value.
            var originalAuthorization = context.Request.Headers.Authorization;
            context.Request.Headers.Authorization = $"Bearer {accessTokenService.CreateToken(userSid, context.User.Identity.Name)}";
            try
            {
                await next(context);
            }
            finally
            {
                context.Request.Headers.Authorization = originalAuthorization;
            }
        }
    }
}
