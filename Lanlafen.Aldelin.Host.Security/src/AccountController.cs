/*
 * Exposes api/Account endpoints that pass each kind of sign-in (barcode, form login, Windows
 * Negotiate, application credentials, password change) to the sign-in service and turn its result
 * into a response. Each sign-in action returns the service's Result on success, or its errors as
 * text with an error status. Logout signs out and redirects, and an anonymous endpoint reports
 * which login types are enabled.
 */
namespace Lanlafen.Aldelin.Host.Security;

using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

using Lanlafen.Aldelin.Host.Security.IdentityProviders;


/// <summary>
/// Авторизация
/// </summary>
[Route("api/[controller]")]
public class AccountController : Controller
{
  private readonly ISecuritySignInService securitySignInService;
  private readonly IPermissionService permissionService;

  public AccountController(
    IPermissionService permissionService,
    ISecuritySignInService securitySignInService)
  {
    this.securitySignInService = securitySignInService;
    this.permissionService = permissionService;
  }

  /// <summary>
  /// Вход с помощью штрих-кода
  /// </summary>
  /// <param name="model">Данные аутентификации</param>
  [HttpPost("BarcodeLogin")]
  [AllowAnonymous]
  public async Task<ActionResult> BarcodeLogin([FromBody] BarcodeAuthModel model)
  {
    // The service gets the bound ModelState and the current HttpContext, and only the errors it
    // reports decide the response below.
    var result = await securitySignInService.BarcodeSignInAsync(model, ModelState, HttpContext);

    // Any error, even a single one, gives 401 with all errors joined by Environment.NewLine; for
    // example, two errors become a two-line text body, and no Result is sent.
    return result.Errors.Any()
      ? new ObjectResult(string.Join(Environment.NewLine, result.Errors))
      {
        StatusCode = StatusCodes.Status401Unauthorized
      }
      : new ObjectResult(result.Result);
  }

  /// <summary>
  /// Вход в приложение
  /// </summary>
  /// <param name="model">Данные аутентификации</param>
  [HttpPost("Login")]
  [AllowAnonymous]
  public async Task<ActionResult> Login([FromBody] LoginModel model)
  {
    var result = await securitySignInService.SignInAsync(model, ModelState, HttpContext);

    return result.Errors.Any()
      ? new ObjectResult(string.Join(Environment.NewLine, result.Errors))
      {
        StatusCode = StatusCodes.Status401Unauthorized
      }
      : new ObjectResult(result.Result);
  }

  /// <summary>
  /// Вход в приложение
  /// </summary>
  [HttpGet("WindowsLogin")]
  [Authorize(AuthenticationSchemes = "Negotiate")]
  public async Task<ActionResult> WindowsLogin()
  {
    // The Negotiate scheme must already have authenticated the caller; Identity is passed as null
    // if User is null.
    var result = await securitySignInService.WindowsSignInAsync(ModelState, HttpContext, Request.HttpContext.User?.Identity);

    return result.Errors.Any()
      ? new ObjectResult(string.Join(Environment.NewLine, result.Errors))
      {
        StatusCode = StatusCodes.Status401Unauthorized
      }
      : new ObjectResult(result.Result);
  }

  /// <summary>
  /// Вход в приложение
  /// </summary>
  /// <param name="model">Данные для аутентификации</param>
  [HttpPost("ApplicationLogin")]
  [AllowAnonymous]
  public async Task<ActionResult> ApplicationLogin([FromBody] ApplicationAuthModel model)
  {
    // Unlike the other sign-in actions, this one passes no ModelState, so validation of the bound
    // model is left to the service.
    var result = await securitySignInService.ApplicationSignInAsync(model, HttpContext);

    return result.Errors.Any()
      ? new ObjectResult(string.Join(Environment.NewLine, result.Errors))
      {
        StatusCode = StatusCodes.Status401Unauthorized
      }
      : new ObjectResult(result.Result);
  }

  /// <summary>
  /// Сменить пароль и войти с указанных параметров.
  /// </summary>
  /// <param name="model">Параметры для смены пароля и входа.</param>
  [HttpPost("changePassword")]
  [AllowAnonymous]
  public async Task<ActionResult> ChangePassword([FromBody] ChangePasswordModel model)
  {
    var result = await securitySignInService.ChangePasswordAndSignInAsync(model, ModelState, HttpContext);

    // A failed password change reports 400 rather than the 401 the login actions use.
    return result.Errors.Any()
      ? new ObjectResult(string.Join(Environment.NewLine, result.Errors))
      {
        StatusCode = StatusCodes.Status400BadRequest
      }
      : new ObjectResult(result.Result);
  }

  /// <summary>
  /// Выход из приложения
  /// </summary>
  [HttpPost("Logout")]
  [Authorize]
  public async Task<IActionResult> LogOut()
  {
    await securitySignInService.SignOutAsync(HttpContext);
    // Returns a redirect to this controller's Login action rather than a body, after the sign-out
    // has completed.
    return RedirectToAction("Login", "Account");
  }

  [HttpGet("getLoginTypesInfo")]
  [AllowAnonymous]
  public object GetLoginTypesInfo(
    [FromServices] IdentityProviderService identityProviderService)
  {
    // The form, windows and ticket flags are boolean permission values; sso is true whenever
    // Microsoft identity settings exist. The provider service is resolved per call through
    // FromServices, not through the constructor.
    return new
    {
      form = permissionService.GetValue<bool>(SystemPermission.FormsAuthenticationEnabled),
      windows = permissionService.GetValue<bool>(SystemPermission.WindowsAuthenticationEnabled),
      ticket = permissionService.GetValue<bool>(SystemPermission.BarcodeAuthEnabled),
      sso = identityProviderService.GetMicrosoftIdentitySettings() != null
    };
  }
}
