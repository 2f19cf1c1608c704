/*
 * Records a security audit entry after each request, whether the rest of the pipeline finished or
 * threw. ShouldAudit filters the request. RegisterModel builds the model with
 * IAuditActionContextGetter and passes it to IAuditRegisterService. Any exception in RegisterModel
 * is logged and swallowed, so the request's own exception or response is not replaced by an audit
 * failure.
 */
using System;
using Lanlafen.Aldelin.Host.Base;
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Web
{
    /// <summary>
    /// Middleware for registering security audit records after every http query
    /// </summary>
    internal class SecurityAuditMiddleware : IMiddleware
    {
        private readonly ILogger<SecurityAuditMiddleware> logger;
        private readonly IServiceProvider serviceProvider;

        public SecurityAuditMiddleware(ILogger<SecurityAuditMiddleware> logger, IServiceProvider serviceProvider)
        {
            this.logger = logger;
            this.serviceProvider = serviceProvider;
        }

        private bool ShouldAudit(HttpContext context)
        {
            if (!Lanlafen.Aldelin.Host.Base.SessionManager.DomainIsReady)
                return false;

            // Aborted requests and requests without a path are not audited.
            if (context.Request.Path.HasValue == false || context.RequestAborted.IsCancellationRequested)
                return false;

            var dorsanexSettings = serviceProvider.GetRequiredService<DorsanexSettings>();
            var auditSettings = dorsanexSettings.AuditSettings;
            // Auditing needs at least one of the two save switches, user actions or user sessions,
            // to be on.
            if (!auditSettings.UserActions.Save.Value && !auditSettings.UserSessions.Save.Value)
                return false;
            // Requests without a string AuditSessionId item are not audited.
            if (!context.Items.TryGetValue("AuditSessionId", out var id) || !(id is string))
                return false;

            var userSid = context.GetUserSID();
            // When the context has no user SID, a SecuritySignInResult stored under
            // AuditLoginResult supplies it.
            if (userSid == null && context.Items.TryGetValue("AuditLoginResult", out var val) &&
                val is SecuritySignInResult signInResult)
            {
                userSid = signInResult.Sid;
            }

            var userStore = serviceProvider.GetRequiredService<IUserStore>();
            // Requests with no SID are audited, as are users who are not application users;
            // application users are skipped.
            return userSid == null || !userStore.GetUserInfoBySid(userSid, true).IsApplicationUser;
        }

        private void RegisterModel(HttpContext context)
        {
            try
            {
                if (!ShouldAudit(context))
                    return;

                var auditRegisterService = serviceProvider.GetRequiredService<IAuditRegisterService>();
                var actionContextGetter = serviceProvider.GetRequiredService<IAuditActionContextGetter>();

                var model = actionContextGetter.GetContext(context);

                auditRegisterService.Register(model);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error register audit model from SecurityAuditMiddleware");
            }
        }

        public async Task InvokeAsync(HttpContext context, RequestDelegate next)
        {
            try
            {
                await next(context);
            }
            finally
            {
                RegisterModel(context);
            }
        }
    }
}
