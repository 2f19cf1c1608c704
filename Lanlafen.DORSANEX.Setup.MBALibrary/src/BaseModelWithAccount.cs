/*
 * Adds service-account settings to the base model: the user name, the password and the
 * local-system switch, each stored in an engine variable under a key chosen by the subclass. The
 * installation summary gains a user-name row after the base rows.
 */
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Setup.MBALibrary.Common;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// Сущность возвращающая параметры для установки сервиса.
  /// </summary>
  public abstract class BaseModelWithAccount : BaseModel, IModelWithAccount
  {
    internal abstract string IsLocalSystemKey { get; }
    protected abstract string UserNameFullKey { get; }
    protected abstract string UserPasswordKey { get; }

    /// <inheritdoc />
    public string UserNameFull
    {
      get => engine.StringVariables[UserNameFullKey];
      set => engine.StringVariables[UserNameFullKey] = value;
    }

    /// <inheritdoc />
    public string UserPassword
    {
      get => engine.StringVariables[UserPasswordKey];
      set => engine.StringVariables[UserPasswordKey] = value;
    }

    /// <inheritdoc />
    public bool IsLocalSystem
    {
      // A "1" fallback is passed, so an unset variable reads as local system; any stored value
      // other than "1" reads as false.
      get => engine.ReadStringSafe(IsLocalSystemKey, "1") == "1";
      set => engine.StringVariables[IsLocalSystemKey] = value ? "1" : "0";
    }
    
    public override IEnumerable<InstallationParameter> GetInstallationParameters()
    {
      var result = base.GetInstallationParameters().ToList();
      // Same condition as the folder row in the base class, so the user name appears alongside it.
      if (!IsConfigurable)
        result.Add(new InstallationParameter(1, Strings.Str_UserName, UserNameFull));
      return result;
    }

    public BaseModelWithAccount(IEngineProxy engine) : base(engine)
    {
    }
  }
}
