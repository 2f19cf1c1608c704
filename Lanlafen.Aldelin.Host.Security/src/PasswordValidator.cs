/*
 * Checks a password against policy values read from IPermissionService and collects every rule
 * that fails as a localized message, instead of stopping at the first. Validate returns a
 * ValidationResult. ValidateAsync adapts that result for ASP.NET Core Identity: each message
 * becomes an IdentityError, and an empty list maps to IdentityResult.Success. The policy is read
 * on each call, so a change applies from the next validation.
 */
using Microsoft.AspNetCore.Identity;
using DORSANEX.Core.Localization;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security;

public class PasswordValidator
    : IStringPasswordValidator,
        IPasswordValidator<string>
{
    private readonly IPermissionService permissionService;
    private readonly ILocalizationService<LocalizationResources> localizer;

    public PasswordValidator(IPermissionService permissionService, ILocalizationService<LocalizationResources> localizer)
    {
        this.permissionService = permissionService;
        this.localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
    }

    public Task<IdentityResult> ValidateAsync(UserManager<string> manager, string user, string password)
    {
        var result = Validate(password);
        return Task.FromResult(result.Succeeded
            ? IdentityResult.Success
            : IdentityResult.Failed(result.Errors.Select(e => new IdentityError { Description = e })
                .ToArray()));
    }

    public ValidationResult Validate(string password)
    {
        // Null is an argument error, not a rule failure. An empty or blank password goes on to the
        // rule checks instead.
        if (password == null)
        {
            throw new ArgumentNullException(nameof(password), localizer.Translate(LocalizationResources.exPasswordIsNotDefined));
        }

        var errors = new List<string>();

        var minLengthAllowed = permissionService.GetValue<long>(SystemPermission.PasswordMinLength);
        // A whitespace-only password fails even when no minimum is set. With a minimum of 8,
        // "abc1234" (length 7) fails, and the message cites 8.
        if (string.IsNullOrWhiteSpace(password) || (minLengthAllowed > 0 && password.Length < minLengthAllowed))
        {
            errors.Add(localizer.Translate(LocalizationResources.strPasswordTooShort, minLengthAllowed));
        }

        if (permissionService.GetValue<bool>(SystemPermission.PasswordOtherRequered))
        {
            // All is true for an empty string, so an empty password also fails every character
            // rule that is enabled. "Pass1word" fails this rule because it has no symbol.
            if (password.All(char.IsLetterOrDigit))
            {
                errors.Add(localizer.Translate(LocalizationResources.strPasswordRequireNonLetterOrDigit));
            }
        }

        if (permissionService.GetValue<bool>(SystemPermission.PasswordNumsRequered))
        {
            // "Password" fails this rule and "Passw0rd" passes. At least one digit anywhere is
            // enough.
            if (password.All(c => !char.IsDigit(c)))
            {
                errors.Add(localizer.Translate(LocalizationResources.strPasswordRequireDigit));
            }
        }

        if (permissionService.GetValue<bool>(SystemPermission.PasswordLowerCaseRequered))
        {
            // Digits and symbols have no case, so they never satisfy this check or the upper-case
            // check below.
            if (password.All(c => !char.IsLower(c)))
            {
                errors.Add(localizer.Translate(LocalizationResources.strPasswordRequireLower));
            }
        }

        if (permissionService.GetValue<bool>(SystemPermission.PasswordUpperCaseRequered))
        {
            if (password.All(c => !char.IsUpper(c)))
            {
                errors.Add(localizer.Translate(LocalizationResources.strPasswordRequireUpper));
            }
        }

        return new ValidationResult(errors);
    }
}
