/*
 * Configures the Server module, which has an installation account but no web port or database. The
 * base settings map to "Server"-prefixed installer variables, with the account name stored under
 * ServerUserName, and a data exchange port is kept as text.
 */
using Lanlafen.DORSANEX.Setup.MBALibrary.Common;

namespace Lanlafen.DORSANEX.Setup.MBALibrary;

/// <summary>
/// Config model.
/// </summary>
public class ServerModel : BaseModelWithAccount
{
  /// <inheritdoc />
  public override string ShortName => "Server";

  /// <inheritdoc />
  public override string ModuleId => "DORSANEX.Server.Setup";

  /// <inheritdoc />
  public override PackageType ModuleType => PackageType.Server;

#pragma warning disable 1591
  protected override string NeedToBeInstalledKey => "ServerInstall";
  protected override string InstallFolderKey => "ServerInstallFolder";
  protected override string UserNameFullKey => "ServerUserName";
  protected override string UserPasswordKey => "ServerUserPassword";
  internal override string IsLocalSystemKey => "ServerIsLocalSystem";
#pragma warning restore 1591

  /// <summary>
  /// Reads as 0 when the variable is missing or is not a valid ushort; writes the port as decimal
  /// text.
  /// </summary>
  public ushort DataExchangePort
  {
    get => ushort.TryParse(engine.ReadStringSafe("ServerDataExchangePort", ""), out var val) ? val : (ushort)0;
    set => engine.StringVariables["ServerDataExchangePort"] = value.ToString();
  }

  public override string[] VariableNames { get; } =
  [
    "ServerInstall",
    "ServerInstallFolder",
    "ServerUserName",
    "ServerUserPassword",
    "ServerIsLocalSystem",
    "ServerDataExchangePort",
  ];

  public ServerModel(IEngineProxy engine) : base(engine)
  {
  }
}
