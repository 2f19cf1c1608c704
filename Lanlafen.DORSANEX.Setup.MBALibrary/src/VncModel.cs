/*
 * Configures the VNC module. Its settings are an install flag and folder, an account name and
 * password, and a web port, each kept in a "Vnc"-prefixed installer variable. The web port
 * defaults to 5980, and the short name comes from the localized strings.
 */
using Lanlafen.DORSANEX.Setup.MBALibrary.Common;

namespace Lanlafen.DORSANEX.Setup.MBALibrary;

public class VncModel : BaseModelWithAccountWebPort
{
  /// <inheritdoc />
  public override string ShortName => Strings.Str_Product_Vnc;

  /// <inheritdoc />
  public override string ModuleId => "DORSANEX.VNC.Setup";

  /// <inheritdoc />
  public override PackageType ModuleType => PackageType.Vnc;

  /// <inheritdoc />
  public override ushort DefaultWebPort => 5980;

#pragma warning disable 1591
  protected override string NeedToBeInstalledKey => "VncInstall";
  protected override string InstallFolderKey => "VncInstallFolder";
  protected override string UserNameFullKey => "VncUserNameFull";
  protected override string UserPasswordKey => "VncUserPassword";
  protected override string WebPortKey => "VncWebPort";
#pragma warning restore 1591

  /// <inheritdoc />
  internal override string IsLocalSystemKey => "VncIsLocalSystem";

  /// <summary>
  /// Names of every installer variable this model uses, matching the keys declared above.
  /// </summary>
  public override string[] VariableNames { get; } =
  [
    "VncInstall",
    "VncInstallFolder",
    "VncWebPort",
    "VncUserNameFull",
    "VncUserPassword",
    "VncIsLocalSystem",
  ];

  public VncModel(IEngineProxy engine) : base(engine)
  {
  }
}
