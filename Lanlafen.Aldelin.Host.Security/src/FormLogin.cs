using System;
using Lanlafen.Aldelin.Host;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.Security
{
  /// <summary>
  /// Login based on the login-password pair.
  /// </summary>
  [Index("Login", Unique = true)]
  public sealed class FormLogin: Login
  {
    /// <summary>
    /// Form login display name.
    /// </summary>
    public static string FormLoginProviderName = "Forms";

    /// <summary>
    /// Password hash value.
    /// </summary>
    [Field]
    internal string Password { get; set; }    
    
    /// <summary>
    /// Gets login name or e-mail address.
    /// </summary>
    [Field(Length = 50, Nullable = false)]
    public string Login { get; internal set; }

    /// <summary>
    /// Gets or sets never expired flag.
    /// </summary>
    [Field]
    public bool NeverExpired { get; internal set; }

    /// <summary>
    /// Gets or sets that password should be changed.
    /// </summary>
    [Field]
    public bool PasswordMustBeChanged { get; internal set; }

    /// <summary>
    /// Gets <see cref="FormLogin"/> last update date and time.
    /// </summary>
    [Field]
    public DateTimeOffset LastUpdate { get; internal set; }
    
    #region Login overrides

    /// <summary>
    /// Gets form login provider name.
    /// </summary>
    public override string ProviderName
    {
      get {
        // This returns the mutable static field, so reassigning FormLoginProviderName changes the
        // provider name of every form login.
        return FormLoginProviderName;
      }
    }

    /// <summary>
    /// Gets login field login value.
    /// </summary>
    public override string ProviderKey
    {
      get {
        // ProviderKey is the Login field, which the index keeps unique across form logins.
        return this.Login;
      }
    }
    #endregion

    /// <summary>
    /// Updates login with new value.
    /// </summary>
    /// <param name="newLogin">New login value.</param>
    public void Update(string newLogin)
    {
      // A null argument is ignored and keeps the current login, so this overload cannot clear the
      // value.
      if (newLogin != null)
        this.Login = newLogin;
    }

    /// <summary>
    /// Updates password with new values.
    /// </summary>
    /// <param name="password">New password value.</param>
    /// <param name="lastUpdate">New last update date value.</param>
    /// <param name="passwordMustBeChanged">New password required change
    /// value.</param>
    public void Update(string password, DateTimeOffset lastUpdate, bool passwordMustBeChanged)
    {
       // All three values are stored as given. LastUpdate comes from the caller, so the clock used
       // is the caller's.
       Password = password;
       LastUpdate = lastUpdate;
       PasswordMustBeChanged = passwordMustBeChanged;
    }
  
    /// <param name="login">Login name or e-mail address.</param>
    public FormLogin(string login)
    {
      // This constructor leaves User, Password and LastUpdate unset; LastUpdate remains
      // default(DateTimeOffset).
      this.Login = login;
    }
    
    /// <param name="login">Login name or e-mail address.</param>
    /// <param name="user">User related to this login instance.</param>
    /// <param name="password">Password.</param>
    /// <param name="lastUpdate">Instance last update date and time.</param>
    public FormLogin(string login, User user, string password, DateTimeOffset lastUpdate)
    {
      // Login is non-nullable and limited to 50 characters, so a null or longer name fails when
      // the entity is persisted.
      this.Login = login;
      this.User = user;
      // The constructor stores this value unchanged, so callers must pass the value meant for the
      // Password field.
      this.Password = password;
      this.LastUpdate = lastUpdate;
    }
  }
}
