/*
 * Sign-in form model checked by data annotations: user name and password are required with
 * localized messages, and RememberMe is optional; OperatorLoginModel.TryCastToLoginModel also
 * builds one.
 */
using System.ComponentModel.DataAnnotations;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.Security
{
  public class LoginModel
  {
    [Required(ErrorMessageResourceType = typeof(LocalizationResources), ErrorMessageResourceName = nameof(LocalizationResources.Str_UserName_Required))]
    public string UserName { get; set; }

    [Required(ErrorMessageResourceType = typeof(LocalizationResources), ErrorMessageResourceName = nameof(LocalizationResources.Str_Password_Required))]
    [DataType(DataType.Password)]
    public string Password { get; set; }

    public bool RememberMe { get; set; }

    public LoginModel()
    {
    }
  }
}
