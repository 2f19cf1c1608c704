/*
 * Form model for a password change, checked by data annotations: every field but RememberMe is
 * required, each failure message is looked up in LocalizationResources by resource name, and the
 * confirmation must equal the new password.
 */
using System.ComponentModel.DataAnnotations;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.Security
{
  public class ChangePasswordModel
  {
    [Required(ErrorMessageResourceType = typeof(LocalizationResources), ErrorMessageResourceName = nameof(LocalizationResources.Str_UserName_Required))]
    public string UserName { get; set; }

    [Required(ErrorMessageResourceType = typeof(LocalizationResources), ErrorMessageResourceName = nameof(LocalizationResources.Str_Old_Password_Required))]
    [DataType(DataType.Password)]
    public string OldPassword { get; set; }

    [Required(ErrorMessageResourceType = typeof(LocalizationResources), ErrorMessageResourceName = nameof(LocalizationResources.Str_New_Password_Required))]
    [DataType(DataType.Password)]
    public string NewPassword { get; set; }

    [Required(ErrorMessageResourceType = typeof(LocalizationResources), ErrorMessageResourceName = nameof(LocalizationResources.Str_Confirm_Password_Required))]
    [DataType(DataType.Password)]
    [Compare("NewPassword", ErrorMessageResourceType = typeof(LocalizationResources), ErrorMessageResourceName = nameof(LocalizationResources.Str_Password_And_Confirm_Doesnt_Match))]
    public string ConfirmNewPassword { get; set; }

    public bool RememberMe { get; set; }
  }
}
