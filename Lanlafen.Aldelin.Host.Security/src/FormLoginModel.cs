/*
 * Form login models: FormLoginModel adds a FormLogin's never-expired and must-change-password
 * flags, and FormLoginInputModel adds a plain password for input.
 */
namespace Lanlafen.Aldelin.Host.Security
{
  public class FormLoginModel : UserLoginModel
  {
    public bool NeverExpired { get; set; }
    public bool PasswordMustBeChanged { get; set; }

    /// <inheritdoc />
    public FormLoginModel(FormLogin login) :
      base(login)
    {
      NeverExpired = login.NeverExpired;
      PasswordMustBeChanged = login.PasswordMustBeChanged;
    }

    public FormLoginModel()
    {
    }
  }

  public class FormLoginInputModel: FormLoginModel
  {
    public string Password { get; set; }
  }
}
