/*
 * Collects audit data for each action into HttpContext.Items: the bound action arguments, the
 * session id when Session.Current is set, and, after a result has run, any sign-in result. On a
 * successful sign-in it also writes the session id into the session itself.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class UserActivityFilterAttribute : ActionFilterAttribute
{
    /// <summary>
    /// Keys for the entries this filter writes to HttpContext.Items, and, for AuditSessionId, to
    /// the session as well.
    /// </summary>
    public const string AuditActionArguments = nameof(AuditActionArguments);
    public const string AuditSessionId = nameof(AuditSessionId);
    public const string AuditLoginResult = nameof(AuditLoginResult);

    public override async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
    {
        context.HttpContext.Items[AuditActionArguments] = GetAuditActionArguments(context);
        if (Session.Current != null)
        {
            context.HttpContext.Items[AuditSessionId] = context.HttpContext.Session.Id;
        }

        await base.OnActionExecutionAsync(context, next);
    }

    private static IDictionary<string, object> GetAuditActionArguments(ActionExecutingContext context)
    {
        // Parameters bound from services are dropped because they are injected objects, not client
        // input; cancellation tokens are dropped too. Every other argument is kept under its
        // parameter name. Example: CanApprove records only requestId and credentials.
        var serviceParameterNames = context.ActionDescriptor.Parameters
            .Where(parameter => parameter.BindingInfo?.BindingSource == BindingSource.Services)
            .Select(parameter => parameter.Name)
            .ToHashSet();

        return context.ActionArguments
            .Where(argument => !serviceParameterNames.Contains(argument.Key))
            .Where(argument => argument.Value is not CancellationToken)
            .ToDictionary(argument => argument.Key, argument => argument.Value);
    }

    public override async Task OnResultExecutionAsync(ResultExecutingContext context, ResultExecutionDelegate next)
    {
        if (context.Result is ObjectResult { Value: SecuritySignInResult { IsAuth: true } })
        {
            // Written at sign-in, the session issues its cookie, so the requests of this sign-in, its
            // sign-out included, keep the Session.Id recorded above.
            context.HttpContext.Session.SetString(AuditSessionId, context.HttpContext.Session.Id);
        }

        await next();

        // The sign-in result is recorded after next() whether or not sign-in succeeded, so failed
        // attempts are kept too.
        if (context.Result is ObjectResult objectResult
            && objectResult.Value is SecuritySignInResult securitySignInResult)
        {
            context.HttpContext.Items[AuditLoginResult] = securitySignInResult;
        }
    }
}
