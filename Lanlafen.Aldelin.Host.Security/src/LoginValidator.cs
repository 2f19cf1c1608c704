/*
 * Checks a proposed login against the configured minimum length, then against existing form
 * logins. On the first rule that fails, it throws LoginValidationException with a localized
 * message. Because the length check runs first, a too-short login never reaches the duplicate
 * lookup on the given ISecurityService.
 */
using DORSANEX.Core.Localization;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security;

public class LoginValidator : ILoginValidator
{
    private readonly IPermissionService permissionService;
    private readonly ILocalizationService<LocalizationResources> localizer;

    public LoginValidator(IPermissionService permissionService, ILocalizationService<LocalizationResources> localizer)
    {
        this.permissionService = permissionService;
        this.localizer = localizer;
    }

    public void Validate(string login, ISecurityService securityService)
    {
        var lengthRequired = permissionService.GetValue<long>(SystemPermission.LoginMinLength);

        // With LoginMinLength 5, "abc" (length 3) fails here. A limit of 0 or below lets every
        // login pass this check, including the empty one.
        if (login.Length < lengthRequired)
        {
            throw new LoginValidationException(localizer.Translate(LocalizationResources.strLoginTooShort, lengthRequired));
        }
    
        var userWithSameLogin = securityService.GetFormLoginByLoginName(login);
        if (userWithSameLogin is not null)
        {
            // The message names both the login and the display name of the user who already holds
            // it.
            throw new LoginValidationException(localizer.Translate(LocalizationResources.strLoginInUse, login, userWithSameLogin.User.DisplayName));
        }
    }
}
