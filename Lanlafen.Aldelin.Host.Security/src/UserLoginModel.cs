namespace Lanlafen.Aldelin.Host.Security
{
  /// <summary>
  /// Display model for one login of a user.
  /// </summary>
  public class UserLoginModel
  {
    public long Id { get; set; }
    /// <summary>Gets or sets the login provider for which this info is associated.</summary>
    public string ProviderName { get; set; }

    /// <summary>Gets or sets key representing the login for the provider for which this info is associated.</summary>
    public string ProviderKey { get; set; }

    /// <summary>Gets or sets friendly name used in a UI for this login.</summary>
    public string DisplayName { get; set; }

    public UserLoginModel()
    {
    }

    /// <inheritdoc />
    public UserLoginModel(Login login)
    {
      Id           = login.Id;
      ProviderName = login.ProviderName;
      ProviderKey  = login.ProviderKey;
      // The provider key doubles as the display name; subclasses may override it, as barcode
      // logins do.
      DisplayName  = login.ProviderKey;
    }

    /// <summary>
    /// Maps each login to its typed model; unknown types fall back to the base model showing the
    /// provider key.
    /// </summary>
    public static UserLoginModel Get(Login login)
    {
      switch (login)
      {
        case FormLogin formLogin:
          return new FormLoginModel(formLogin);
        case BarcodeLogin key:
          return new BarcodeLoginModel(key);
        case ApplicationLogin _:
          // Only the id is passed; the application model sets its own fixed labels.
          return new ApplicationLoginModel(login.Id);
      }

      return new UserLoginModel(login);
    }
  }

  public class WindowsLoginInputModel: UserLoginModel
  {
    public string SID { get; set; }
  }
}
