/*
 * Builds an audit context for one request from HttpContext: path, content type, remote IP and
 * status code come straight from the request, connection and response, while arguments, session id
 * and login result are read from HttpContext.Items under fixed string keys. The user id is
 * resolved through the injected user store.
 */
using Microsoft.AspNetCore.Http;
using System.Collections.Generic;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Builds an audit context from HttpContext and the values that earlier middleware put into
    /// HttpContext.Items.
    /// </summary>
    internal class AuditActionContextGetter : IAuditActionContextGetter
    {
        private readonly IUserStore userStore;

        public AuditActionContextGetter(IUserStore userStore)
        {
            this.userStore = userStore;
        }

        public AuditActionContext GetContext(HttpContext httpContext)
        {
            AuditActionContext context = new AuditActionContext
            {
                ActionArguments = GetArguments(httpContext),
                UserId = GetUserId(httpContext),
                Path = httpContext.Request.Path.Value,
                ContentType = httpContext.Request.ContentType,
                SessionId = GetSessionId(httpContext),
                RemoteIpAddress = httpContext.Connection.RemoteIpAddress.ToString(),
                ResultCode = httpContext.Response.StatusCode
            };

            return context;
        }

        private IDictionary<string, object> GetArguments(HttpContext context)
        {
            // A missing key leaves the out value null, and a value of another type also becomes
            // null through the as cast, so either case yields null.
            context.Items.TryGetValue("AuditActionArguments", out object getArgsObject);

            return getArgsObject as IDictionary<string, object> ?? null;
        }

        private string GetSessionId(HttpContext context)
        {
            context.Items.TryGetValue("AuditSessionId", out object getSessionIdObject);

            return getSessionIdObject as string ?? null;
        }

        /// <summary>
        /// Signed-in SID not found goes to the system user. With no SID, the login result Id is
        /// used, or the system user when there is no login result.
        /// </summary>
        private long GetUserId(HttpContext context)
        {
            string requestUserSid = context.GetUserSID();

            if (!string.IsNullOrEmpty(requestUserSid))
            {
                if (!userStore.TryGetUserInfoBySid(requestUserSid, out UserInfo user))
                {
                    user = userStore.GetUserInfoBySid(User.SystemUser);
                }
                return user.Id;
            }
            else
            {
                context.Items.TryGetValue("AuditLoginResult", out object getResultObject);

                // A stored value that is not a SecuritySignInResult is handled like a missing one
                // and falls back to the system user's Id.
                return (getResultObject as SecuritySignInResult) == null
                    ? userStore.GetUserInfoBySid(User.SystemUser).Id
                    : ((SecuritySignInResult)getResultObject).Id;
            }
        }
    }
}
