/*
 * Configures the Audit module of the installer. Each setting the base class handles is mapped to
 * an installer variable with the "Audit" prefix, and the web port defaults to 5880. When a
 * configuration is uploaded, values saved under the older "UserActionsLog" variable names are
 * copied into this model's properties before the base class processes the upload, so an upgraded
 * install keeps its earlier settings.
 */
using Lanlafen.DORSANEX.Setup.MBALibrary.Common;

namespace Lanlafen.DORSANEX.Setup.MBALibrary;

/// <summary>
/// Config model.
/// </summary>
public sealed class AuditModel : BaseModelWithAccountWebPortDb
{
  /// <inheritdoc />
  public override string ShortName => "Audit";

  /// <summary>
  /// Shared by the DataBasePortKey and IsNewDatabaseKey overrides below, which return these values.
  /// </summary>
  private const string AuditDatabasePortKey = "AuditDatabasePort";
  private const string AuditIsNewDatabaseKey = "AuditIsNewDatabase";

  /// <inheritdoc />
  public override ushort DefaultWebPort => 5880;

  /// <summary>
  /// Static, so it can be read without an instance; nothing else in this class reads it.
  /// </summary>
  public static string OldModuleId => "DORSANEX.UserActionsLog.Setup";

  /// <inheritdoc />
  public override string ModuleId => "DORSANEX.Audit.Installer";

  /// <inheritdoc />
  public override PackageType ModuleType => PackageType.Audit;

#pragma warning disable 1591
  protected override string NeedToBeInstalledKey => "AuditInstall";
  protected override string InstallFolderKey => "AuditInstallFolder";
  protected override string WebPortKey => "AuditWebPort";
  protected override string DatabaseProviderKey => "AuditDatabaseProvider";
  protected override string DataBasePortKey => AuditDatabasePortKey;
  protected override string DatabaseTrustServerCertificateKey => "AuditDatabaseTrustServerCertificate";
  protected override string DatabaseAuthTypeKey => "AuditDatabaseAuthType";
  protected override string DatabasePoolingKey => "AuditDatabasePooling";
  protected override string DatabaseMinPoolSizeKey => "AuditDatabaseMinPoolSize";
  protected override string DatabaseMaxPoolSizeKey => "AuditDatabaseMaxPoolSize";
  protected override string DatabaseAuthUserNameKey => "AuditDatabaseAuthUserName";
  protected override string DatabaseAuthUserPasswordKey => "AuditDatabaseAuthUserPassword";
  protected override string ConnectionStringKey => "AuditConnectionString";
  protected override string DatabaseInstanceKey => "AuditDatabaseInstance";
  protected override string DatabaseNameKey => "AuditDatabaseName";
  protected override string IsNewDatabaseKey => AuditIsNewDatabaseKey;
  protected override string UserNameFullKey => "AuditUserNameFull";
  protected override string UserPasswordKey => "AuditUserPassword";
  internal override string IsLocalSystemKey => "AuditIsLocalSystem";
#pragma warning restore 1591

  /// <summary>
  /// Migration runs before the base call, so the base handling already sees the values taken from
  /// the old variables.
  /// </summary>
  public override void RaiseConfigurationUploaded()
  {
    RewriteVariablesFromAuditToAudit();
    base.RaiseConfigurationUploaded();
  }

  private void RewriteVariablesFromAuditToAudit()
  {
    // The old install folder marks an earlier install. The null default tells a missing variable
    // from an empty one, and when the folder is missing nothing is migrated.
    if (engine.ReadStringSafe("UserActionsLogInstallFolder", null) is null)
    {
      return;
    }

    // Written straight into the numeric variables under the AuditInstall key; it is 0 when the old
    // flag is absent.
    engine.NumericVariables[NeedToBeInstalledKey] = engine.ReadNumberSafe("UserActionsLogInstall", 0);
    InstallFolder = engine.ReadStringSafe("UserActionsLogInstallFolder", "");
    // Only a value that parses as ushort replaces UpgradeWebPort: "5880" is taken, while "", "abc"
    // or "70000" (above 65535) leave it as it was.
    if (ushort.TryParse(engine.ReadStringSafe("UserActionsLogWebPort", ""), out var port))
    {
      UpgradeWebPort = port;
    }

    // Enum.Parse throws if the stored text is not a DbProviderType member name. Here case is
    // ignored, whereas the auth type parse below is case-sensitive.
    DatabaseProvider = (DbProviderType)System.Enum.Parse(typeof(DbProviderType), engine.ReadStringSafe("UserActionsLogDatabaseProvider", ""), true);
    DatabaseName = engine.ReadStringSafe("UserActionsLogDatabaseName", "");
    if (ushort.TryParse(engine.ReadStringSafe("UserActionsLogDatabasePortKey", ""), out var databasePort))
    {
      DatabasePort = databasePort;
    }
    DatabaseAuthType = (DbAuthType)System.Enum.Parse(typeof(DbAuthType), engine.ReadStringSafe("UserActionsLogDatabaseAuthType", ""));
    DatabaseAuthUserName = engine.ReadStringSafe("UserActionsLogDatabaseAuthUserName", "");
    DatabaseAuthUserPassword = engine.ReadStringSafe("UserActionsLogDatabaseAuthUserPassword", "");
    ConnectionString = engine.ReadStringSafe("UserActionsLogConnectionString", "");
    DatabaseInstance = engine.ReadStringSafe("UserActionsLogDatabaseInstance", "");
    // Only the exact string "1" yields true; "0", "true" or an empty value give false.
    IsNewDatabase = engine.ReadStringSafe("UserActionsLogIsNewDatabaseKey", "") == "1";
    UserNameFull = engine.ReadStringSafe("UserActionsLogUserNameFull", "");
    UserPassword = engine.ReadStringSafe("UserActionsLogUserPassword", "");
    // Set to true whatever the old variables held.
    TrustServerCertificate = true;
  }

  public override string[] VariableNames { get; } =
  [
    "AuditInstall",
    "AuditInstallFolder",
    "AuditWebPort",
    "AuditUserNameFull",
    "AuditUserPassword",
    "AuditDatabaseAuthType",
    "AuditDatabasePooling",
    "AuditDatabaseMinPoolSize",
    "AuditDatabaseMaxPoolSize",
    "AuditDatabaseAuthUserName",
    "AuditDatabaseAuthUserPassword",
    "AuditDatabaseTrustServerCertificate",
    "AuditDatabaseProvider",
    "AuditConnectionString",
    "AuditDatabaseInstance",
    "AuditDatabaseName",
    "AuditIsLocalSystem",
  ];

  public AuditModel(IEngineProxy engine) : base(engine)
  {
  }
}
