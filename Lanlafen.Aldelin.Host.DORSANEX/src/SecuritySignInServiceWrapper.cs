/*
 * Wraps SecuritySignInService so that sign-ins, sign-out and password changes also produce audit
 * entries through ISecurityAuditService. Each sign-in variant hands its call as a delegate to
 * LogLoginAsync together with the data service, and returns that task for the caller to await.
 * Sign-out logs the user first and then signs out, and a failure while logging does not stop the
 * sign-out. A password change writes two entries, an update and a login, whether the change
 * succeeded or threw.
 */
using System.Security.Principal;
using DORSANEX.Audit.Entities;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

internal class SecuritySignInServiceWrapper : ISecuritySignInService
{
    private readonly SecuritySignInService securitySignInService;
    private readonly ISecurityAuditService service;
    private readonly ISecurityDataService securityDataService;
    private readonly IUserStore userStore;
    private readonly ILogger<SecuritySignInServiceWrapper> logger;

    public SecuritySignInServiceWrapper(SecuritySignInService securitySignInService, ISecurityAuditService securityAuditService, ISecurityDataService securityDataService, IUserStore userStore, ILogger<SecuritySignInServiceWrapper> logger)
    {
        this.securitySignInService = securitySignInService;
        this.service = securityAuditService;
        this.securityDataService = securityDataService;
        this.userStore = userStore;
        this.logger = logger;
    }

    public Task<SecuritySignInModel> SignInAsync(LoginModel model, ModelStateDictionary modelState, HttpContext httpContext)
    {
        // Only this variant passes the typed user name to LogLoginAsync; the others pass just the
        // delegate and the data service.
        return service.LogLoginAsync(async () => await securitySignInService.SignInAsync(model, modelState, httpContext),
            securityDataService, model?.UserName);
    }

    public Task<SecuritySignInModel> BarcodeSignInAsync(BarcodeAuthModel model, ModelStateDictionary modelState, HttpContext httpContext)
    {
        return service.LogLoginAsync(async () => await securitySignInService.BarcodeSignInAsync(model, modelState, httpContext),
            securityDataService);
    }

    public Task<SecuritySignInModel> WindowsSignInAsync(ModelStateDictionary modelState, HttpContext httpContext, IIdentity identity)
    {
        return service.LogLoginAsync(async () => await securitySignInService.WindowsSignInAsync(modelState, httpContext, identity),
            securityDataService);
    }

    public Task<SecuritySignInModel> ApplicationSignInAsync(ApplicationAuthModel model, HttpContext httpContext)
    {
        return service.LogLoginAsync(async () => await securitySignInService.ApplicationSignInAsync(model, httpContext),
            securityDataService);
    }

    public Task RegisterMicrosoftSignInAsync(SecuritySignInModel model)
    {
        // The already-completed model is wrapped so the login is audited; the returned task is
        // the logging task itself.
        return service.LogLoginAsync(() => Task.FromResult(model), securityDataService);
    }

    public async Task SignOutAsync(HttpContext httpContext)
    {
        try
        {
            // Any exception from reading the SID, loading the user or logging is caught and logged
            // as a warning, so the sign-out below still runs.
            var sid = httpContext.GetUserSID();
            var user = userStore.GetUserBySid<DorsanexUser>(sid, false);
            // If the user lookup returns null, the entry carries id 0 and a null display name.
            service.Log(ActionType.Logout, ObjectType.User, user?.Id ?? 0, user?.DisplayName,
                () => new { }, () => new { user = UserObject.Create(user) });
        }
        catch
        {
            logger.LogWarning("Error with logging SignOut");
        }
        await securitySignInService.SignOutAsync(httpContext);
        // The session cookie goes with the sign-out, so the next sign-in opens a session of its own.
        httpContext.Response.Cookies.Delete(httpContext.RequestServices.GetRequiredService<IOptions<SessionOptions>>().Value.Cookie.Name);
    }

    public async Task<SecuritySignInModel> ChangePasswordAndSignInAsync(ChangePasswordModel model, ModelStateDictionary modelState, HttpContext httpContext)
    {
        SecuritySignInModel result = null;
        DorsanexUser dorsanexUser = null;
        try
        {
            result = await securitySignInService.ChangePasswordAndSignInAsync(model, modelState, httpContext);
            // With no Result, dorsanexUser stays null and both entries below carry id 0.
            if (result.Result != null)
            {
                dorsanexUser = securityDataService.GetDorsanexUser(result.Result.Id);
            }
        }
        finally
        {
            // Both entries are written even if the change threw; GetModel copies only UserName and
            // RememberMe, so the model's other fields stay out of the record.
            service.Log(ActionType.Update, ObjectType.User, dorsanexUser?.Id ?? 0,
                dorsanexUser?.DisplayName, () => new { model = GetModel(model) }, () => new { user = UserObject.Create(dorsanexUser) });
            // If the change threw, result is null and the login entry records an empty error list.
            service.Log(ActionType.Login, ObjectType.User, dorsanexUser?.Id ?? 0, dorsanexUser?.DisplayName,
                () => new { errors = result?.Errors ?? new List<string>() }, () => new { user = UserObject.Create(dorsanexUser) });
        }
        return result;
    }

    private ChangePasswordModel GetModel(ChangePasswordModel model)
    {
        return new ChangePasswordModel
        {
            UserName = model.UserName,
            RememberMe = model.RememberMe,
        };
    }
}
