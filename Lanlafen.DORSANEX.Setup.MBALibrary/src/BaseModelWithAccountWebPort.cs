/*
 * Extends the account model with a web port kept as a string engine variable. Unset or unusable
 * values fall back to the subclass default.
 */
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Setup.MBALibrary.Common;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// Сущность возвращающая параметры для установки компонента, который требует аккаунт сервера БД и веб порт.
  /// </summary>
  public abstract class BaseModelWithAccountWebPort : BaseModelWithAccount, IModelWithAccountWebPort
  {
    protected abstract string WebPortKey { get; }
    public abstract ushort DefaultWebPort { get; }

    /// <inheritdoc />
    public ushort UpgradeWebPort { get; set; }

    /// <inheritdoc />
    public ushort WebPort
    {
      // TryParse fails on empty, non-numeric or out-of-range text, and 0 is rejected too.
      // Examples: "8080" gives 8080, while "", "0" or "70000" give DefaultWebPort.
      get => ushort.TryParse(engine.ReadStringSafe(WebPortKey, string.Empty), out ushort webPort) && webPort != default
        ? webPort
        : DefaultWebPort;
      set => engine.StringVariables[WebPortKey] = value.ToString();
    }

    /// <inheritdoc />
    public override IEnumerable<InstallationParameter> GetInstallationParameters()
    {
      var result = base.GetInstallationParameters().ToList();
      // The port row depends on the opposite IsConfigurable condition from the folder and
      // user-name rows, and it can also be turned off through ReturnPortInInstallationParameters.
      if (IsConfigurable && ReturnPortInInstallationParameters)
      {
        result.Add(new InstallationParameter(1, Strings.Str_Port, WebPort));
      }
      return result;
    }

    /// <inheritdoc />
    public bool ReturnPortInInstallationParameters { get; set; } = true;

    public BaseModelWithAccountWebPort(IEngineProxy engine) : base(engine)
    {
    }
  }
}
