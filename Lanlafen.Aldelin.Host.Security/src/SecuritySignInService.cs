/*
 * Turns each kind of login (form password, barcode, Windows identity, application token and
 * password change) into a SecuritySignInModel that holds either a result or a list of messages.
 * Each entry point runs its own checks in order and returns at the first failure. It then hands
 * the user it found to the private SignInAsync, which runs EnsureUserCanLogin and, if that passes,
 * has CookieSignInService write the cookie. Form logins verify stored hashes with PasswordHasher
 * and stop before sign-in when the password has to be changed. ChangePasswordAndSignInAsync stores
 * a new hash and then signs in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Threading.Tasks;
using DORSANEX.Core.Localization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.Security
{
  /// <summary>
  /// Outcome of every entry point. Result is set on success or when a password change is demanded,
  /// and Errors carries localized or model-state messages on failure. Errors starts as an empty
  /// list.
  /// </summary>
  public class SecuritySignInModel
  {
    public SecuritySignInResult Result { get; set; }

    public List<string> Errors { get; set; } = new();
  }

  /// <summary>
  /// IsAuth is true only in the success returns; when PasswordMustChanged is set, Id and Sid stay
  /// at their defaults.
  /// </summary>
  public class SecuritySignInResult
  {
    public long Id { get; set; }

    public bool IsAuth { get; set; }

    public string Sid { get; set; }

    public bool PasswordMustChanged { get; set; }
  }

  public class SecuritySignInService : ISecuritySignInService
  {
    private readonly ILocalizationService<LocalizationResources> localizer;
    private readonly ILogger<SecuritySignInService> logger;
    private readonly IStringPasswordValidator passwordValidator;
    private readonly IPermissionService permissionService;
    private readonly CookieSignInService signInService;
    private readonly ISecurityService securityService;
    private readonly ISecurityDataService securityDataService;
    private readonly IApplicationLoginService applicationLoginService;

    /// <summary>
    /// Form login runs its checks in this order: permission switch, model state, stored login,
    /// password hash, then expiry. A cookie is issued only when all pass, and RememberMe makes it
    /// persistent.
    /// </summary>
    public async Task<SecuritySignInModel> SignInAsync(LoginModel model, ModelStateDictionary modelState, HttpContext httpContext)
    {
      if (!this.permissionService.GetValue<bool>(SystemPermission.FormsAuthenticationEnabled))
        return new SecuritySignInModel {Errors = new List<string> {localizer.Translate("strFormsAuthDisabled")}};

      if (!modelState.IsValid)
        return new SecuritySignInModel {Errors = modelState.Values.SelectMany(e => e.Errors).Select(e => e.ErrorMessage).ToList()};

      // An unknown login name returns the same message as a wrong password, so the response does
      // not show which of the two was wrong.
      var formLogin = this.securityService.GetFormLoginByLoginName(model.UserName);
      if (formLogin == null)
        return new SecuritySignInModel {Errors = new List<string> {localizer.Translate("strWrongUserNameOrPassword")}};

      var user = new UserInfo(formLogin.User);
      var hasher = new PasswordHasher<string>();

      // Success and SuccessRehashNeeded both count as a match; any other result ends the login
      // with the wrong-credentials message.
      var verificationResult = hasher.VerifyHashedPassword(model.UserName, formLogin.Password, model.Password);
      if (verificationResult != PasswordVerificationResult.Success &&
          verificationResult != PasswordVerificationResult.SuccessRehashNeeded)
      {
        return new SecuritySignInModel {Errors = new List<string> {localizer.Translate("strWrongUserNameOrPassword")}};
      }

      // check password rehash
      if (verificationResult == PasswordVerificationResult.SuccessRehashNeeded)
        formLogin.Password = hasher.HashPassword(model.UserName, model.Password);

      // A change flag already set on the login forces a change whatever the expiry setting is; the
      // age check below runs only when the flag is clear.
      var passwordMustChanged = formLogin.PasswordMustBeChanged;

      // check password expiration
      if (!passwordMustChanged)
      {
        // PasswordExpiredAt is a maximum age in days, and zero or a negative value turns expiry
        // off. Example: with 90 and a password last updated 90.5 days ago, 90.5 > 90, so a change
        // is required.
        var passwordMaxAge = this.permissionService.GetValue<long>(SystemPermission.PasswordExpiredAt);

        if (passwordMaxAge > 0)
          passwordMustChanged = (DateTimeOffset.Now - formLogin.LastUpdate).TotalDays > passwordMaxAge;
      }

      // No errors are returned and no cookie is written. ChangePasswordAndSignInAsync is the
      // method here that clears this flag.
      if (passwordMustChanged)
      {
        return new SecuritySignInModel
        {
          Result = new SecuritySignInResult {IsAuth = false, PasswordMustChanged = true},
        };
      }

      // Deactivation and the allowed-to-login check run only here, after the password was
      // accepted. A non-empty message means no cookie was written.
      var signInErrorMessage = await SignInAsync(user, model.RememberMe, httpContext);
      if (!string.IsNullOrEmpty(signInErrorMessage))
        return new SecuritySignInModel {Errors = new List<string> {signInErrorMessage}};

      return new SecuritySignInModel {Result = new SecuritySignInResult {Id = user.Id, IsAuth = true, Sid = user.SID}};
    }

    /// <summary>
    /// Barcode login has its own permission switch and no password check, and its cookie is not
    /// persistent.
    /// </summary>
    public async Task<SecuritySignInModel> BarcodeSignInAsync(BarcodeAuthModel model, ModelStateDictionary modelState, HttpContext httpContext)
    {
      if (!permissionService.GetValue<bool>(SystemPermission.BarcodeAuthEnabled))
        return new SecuritySignInModel {Errors = new List<string> {localizer.Translate("strBarcodeAuthDisabled")}};

      if (!modelState.IsValid)
        return new SecuritySignInModel {Errors = modelState.Values.SelectMany(e => e.Errors).Select(e => e.ErrorMessage).ToList()};

      var user = securityDataService.GetUserByBarcodeLogin(model.Barcode);
      if (user == null)
        return new SecuritySignInModel {Errors = new List<string> {localizer.Translate("strWrongBarcode")}};

      var signInErrorMessage = await SignInAsync(user, false, httpContext);
      if (!string.IsNullOrEmpty(signInErrorMessage))
        return new SecuritySignInModel {Errors = new List<string> {signInErrorMessage}};

      return new SecuritySignInModel {Result = new SecuritySignInResult {Id = user.Id, IsAuth = true, Sid = user.SID}};
    }

    /// <summary>
    /// Maps an identity the server has already authenticated to an application user through its
    /// Windows SID.
    /// </summary>
    public async Task<SecuritySignInModel> WindowsSignInAsync(ModelStateDictionary modelState, HttpContext httpContext, IIdentity identity)
    {
      if (!this.permissionService.GetValue<bool>(SystemPermission.WindowsAuthenticationEnabled))
        return new SecuritySignInModel {Errors = new List<string> {localizer.Translate("strWindowsAuthDisabled")}};

      // With no identity, only the model-state messages are returned, and that list may be empty.
      if (identity == null)
      {
        return new SecuritySignInModel
        {
          Errors = modelState.Values.SelectMany(e => e.Errors).Select(e => e.ErrorMessage).ToList(),
        };
      }

      // Other authentication schemes are refused; the model-state messages are kept and the
      // access-denied text is appended after them.
      if (!new[] {"Negotiate", "NTLM", "Kerberos"}.Contains(identity.AuthenticationType))
      {
        var errors = modelState.Values.SelectMany(e => e.Errors).Select(e => e.ErrorMessage).ToList();
        errors.Add(localizer.Translate("accessDenied"));

        return new SecuritySignInModel {Errors = errors};
      }

      var userSid = securityDataService.GetSidFromIdentity(identity);
      if (userSid == null || !identity.IsAuthenticated)
        return new SecuritySignInModel {Errors = new List<string> {localizer.Translate("strUserNotFound")}};

      var user = securityDataService.GetUserByWindowsUserSid(userSid);
      if (user == null)
        return new SecuritySignInModel {Errors = new List<string> {localizer.Translate("strUserNotFound")}};

      var signInErrorMessage = await SignInAsync(user, false, httpContext);
      if (!string.IsNullOrEmpty(signInErrorMessage))
        return new SecuritySignInModel {Errors = new List<string> {signInErrorMessage}};

      return new SecuritySignInModel {Result = new SecuritySignInResult {Id = user.Id, IsAuth = true, Sid = user.SID}};
    }

    /// <summary>
    /// Looks the user up by the application GUID alone. Unlike the other entry points, it checks no
    /// permission switch and no model state.
    /// </summary>
    public async Task<SecuritySignInModel> ApplicationSignInAsync(ApplicationAuthModel model, HttpContext httpContext)
    {
      var user = applicationLoginService.GetUserByApplicationSecurityToken(model.ApplicationGuid);
      if (user == null)
        return new SecuritySignInModel { Errors = new List<string> { localizer.Translate("strUserNotFound") } };

      var signInErrorMessage = await SignInAsync(user, false, httpContext);
      if (!string.IsNullOrEmpty(signInErrorMessage))
        return new SecuritySignInModel { Errors = new List<string> { signInErrorMessage } };

      return new SecuritySignInModel {Result = new SecuritySignInResult {Id = user.Id, IsAuth = true, Sid = user.SID}};
    }

    public async Task<SecuritySignInModel> ChangePasswordAndSignInAsync(ChangePasswordModel model, ModelStateDictionary modelState, HttpContext httpContext)
    {
      // Model-state messages are collected first because the account-block and password-policy
      // failures below append to this same list.
      var errors = modelState.Values.SelectMany(e => e.Errors).Select(e => e.ErrorMessage).ToList();
      if (!modelState.IsValid)
      {
        return new SecuritySignInModel
        {
          Errors = errors
        };
      }

      var user = securityDataService.GetUserByFormLogin(model.UserName);
      if (user == null)
        return new SecuritySignInModel {Errors = new List<string> {localizer.Translate("strUserNotFound")}};

      // Deactivated or blocked users are rejected before their old password is checked.
      if (!EnsureUserCanLogin(user, out var error))
      {
        errors.Add(error);
        return new SecuritySignInModel {Errors = errors};
      }

      var formLogin = this.securityService.GetFormLoginByLoginName(model.UserName);
      if (formLogin == null)
        return new SecuritySignInModel { Errors = new List<string> { localizer.Translate("strUserNotFound") } };

      var hasher = new PasswordHasher<string>();

      // The stored login name is the hasher's user argument here, and a rehash result also counts
      // as a match.
      var verificationResult = hasher.VerifyHashedPassword(formLogin.Login, formLogin.Password, model.OldPassword);
      if (verificationResult != PasswordVerificationResult.Success &&
          verificationResult != PasswordVerificationResult.SuccessRehashNeeded)
      {
        return new SecuritySignInModel { Errors = new List<string> { localizer.Translate("strWrongUserNameOrPassword") } };
      }

      // Every policy message from the validator is appended, so all broken rules are reported
      // together.
      var passwordValidationResult = passwordValidator.Validate(model.NewPassword);
      if (!passwordValidationResult.Succeeded)
      {
        foreach (var validationError in passwordValidationResult.Errors)
          errors.Add(validationError);

        return new SecuritySignInModel { Errors = errors};
      }

      // LastUpdate is reset to now, which restarts the age that SignInAsync compares against
      // PasswordExpiredAt.
      formLogin.Password = hasher.HashPassword(formLogin.Login, model.NewPassword);
      formLogin.PasswordMustBeChanged = false;
      formLogin.LastUpdate = DateTimeOffset.Now;

      var signInErrorMessage = await SignInAsync(user, false, httpContext);
      if (!string.IsNullOrEmpty(signInErrorMessage))
        return new SecuritySignInModel { Errors = new List<string> { signInErrorMessage } };

      return new SecuritySignInModel { Result = new SecuritySignInResult { Id = user.Id, IsAuth = true, Sid = user.SID } };
    }

    public Task SignOutAsync(HttpContext httpContext)
    {
      return signInService.SignOutAsync(httpContext);
    }

    /// <summary>
    /// Shared final step of all entry points. It writes the cookie only when EnsureUserCanLogin
    /// passes and otherwise logs the user id with the reason. It returns that reason, and callers
    /// treat an empty result as signed in.
    /// </summary>
    private async Task<string> SignInAsync(UserInfo user, bool isPersistent, HttpContext httpContext)
    {
      if (this.EnsureUserCanLogin(user, out var error))
        await signInService.SignInAsync(httpContext, user.SID, isPersistent);
      else
        logger.LogInformation("User with ID: {userId} try to login. Error: {error} ", user.Id, error);

      return error;
    }

    /// <summary>
    /// Deactivation is checked locally first; otherwise the security service supplies the reason.
    /// Only an exact empty string counts as allowed.
    /// </summary>
    private bool EnsureUserCanLogin(UserInfo user, out string error)
    {
      if (user.Deactivated)
        error = localizer.Translate("userDeactivated");
      else
        this.securityService.IsUserAllowedToLogin(user.SID, out error);

      return error == string.Empty;
    }

    public Task RegisterMicrosoftSignInAsync(SecuritySignInModel model)
    {
      return Task.CompletedTask;
    }

    #region Constructors

    /// <summary>
    /// A null localizer throws ArgumentNullException; the other arguments are stored as given.
    /// </summary>
    public SecuritySignInService(
      CookieSignInService signInService,
      ISecurityService securityService,
      ISecurityDataService securityDataService,
      IApplicationLoginService applicationLoginService,
      IStringPasswordValidator passwordValidator,
      IPermissionService permissionService,
      ILocalizationService<LocalizationResources> localizer,
      ILogger<SecuritySignInService> logger)
    {
      this.localizer = localizer ?? throw new System.ArgumentNullException(nameof(localizer));
      this.logger = logger;
      this.passwordValidator = passwordValidator;
      this.permissionService = permissionService;
      this.signInService = signInService;
      this.securityService = securityService;
      this.securityDataService = securityDataService;
      this.applicationLoginService = applicationLoginService;
    }

    #endregion
  }
}
