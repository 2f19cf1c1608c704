/*
 * Configures the Host module. Its settings live in installer variables with the "Host" prefix, and
 * several of them fall back to shared variables that have no prefix. The constructor normalizes
 * the database settings through FixProps, and every configuration upload runs it again before the
 * base class handles the upload. GetInstallationParameters extends the base summary with the web
 * addresses and, for a new database, the chosen preconfiguration templates.
 */
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Setup.MBALibrary.Common;

namespace Lanlafen.DORSANEX.Setup.MBALibrary;

/// <summary>
/// Config model.
/// </summary>
public class HostModel : BaseModelWithAccountWebPortDb
{
  /// <inheritdoc />
  public override string ShortName => "Host";

  /// <summary>
  /// Reads and writes the HostUserName variable directly, returning an empty string when it is
  /// unset.
  /// </summary>
  public string UserName
  {
    get => engine.ReadStringSafe("HostUserName", "");
    set => engine.StringVariables["HostUserName"] = value;
  }

  /// <inheritdoc />
  public override string ModuleId => "DORSANEX.Host.Setup";

  /// <inheritdoc />
  public override PackageType ModuleType => PackageType.Host;

  public long DatabasePreconfigureOptions
  {
    // Kept as text in the installer variables. Anything that does not parse as long reads as 0,
    // which turns off the preconfiguration entries in GetInstallationParameters.
    get => long.TryParse(engine.ReadStringSafe("HostDatabasePreconfigure", ""), out var val) ? val : 0;
    set => engine.StringVariables["HostDatabasePreconfigure"] = value.ToString();
  }

#pragma warning disable 1591
  public string SystemLocale
  {
    // Falls back to the shared SystemLocale variable when no host-specific locale is set.
    get => engine.ReadStringSafe("HostSystemLocale", engine.ReadStringSafe("SystemLocale", ""));
    set => engine.StringVariables["HostSystemLocale"] = value;
  }

  public string WebAddresses
  {
    get => engine.ReadStringSafe("HostWebAddresses", "");
    set => engine.StringVariables["HostWebAddresses"] = value;
  }
#pragma warning restore 1591

  public override ushort DefaultWebPort => 80;

  public ushort DataExchangePort
  {
    // Reads as 0 when the variable is missing or is not a valid ushort.
    get => ushort.TryParse(engine.ReadStringSafe("HostDataExchangePort", ""), out var val) ? val : (ushort)0;
    set => engine.StringVariables["HostDataExchangePort"] = value.ToString();
  }

  /// <summary>
  /// Normalizes the database settings read from installer variables. An unknown or empty provider
  /// becomes SqlServer, an unknown auth type becomes Integrated, and host-specific values win over the
  /// shared ones.
  /// </summary>
  private void FixProps()
  {
    var str1 = engine.ReadStringSafe("HostDatabaseProvider", "");
    // Unlike the auth type and credentials below, the provider has no shared fallback variable.
    DatabaseProvider = System.Enum.TryParse<DbProviderType>(str1, true, out var result1) ? result1 : DbProviderType.SqlServer;
    var str2 = engine.ReadStringSafe("HostDatabaseAuthType", engine.ReadStringSafe("DatabaseAuthType", ""));
    DatabaseAuthType = System.Enum.TryParse<DbAuthType>(str2, true, out var result2) ? result2 : DbAuthType.Integrated;
    DatabaseAuthUserName = engine.ReadStringSafe("HostDatabaseAuthUserName", engine.ReadStringSafe("DatabaseAuthUserName", ""));
    DatabaseAuthUserPassword = engine.ReadStringSafe("HostDatabaseAuthUserPassword", engine.ReadStringSafe("DatabaseAuthUserPassword", ""));
    SystemLocale = engine.ReadStringSafe("HostSystemLocale", engine.ReadStringSafe("SystemLocale", ""));
    // Any non-blank value is kept as read, so "0" stays false. Only a missing or blank value is
    // turned into true and written back as "1", so later reads agree.
    var str3 = engine.ReadStringSafe("HostIsNewDatabase", "");
    IsNewDatabase = str3 == "1";
    if (!string.IsNullOrWhiteSpace(str3))
      return;
    IsNewDatabase = true;
    engine.StringVariables["HostIsNewDatabase"] = "1";
  }

  public override void RaiseConfigurationUploaded()
  {
    FixProps();
    base.RaiseConfigurationUploaded();
  }

  /// <inheritdoc />
  public override IEnumerable<InstallationParameter> GetInstallationParameters()
  {
    // Copied into a list so the host entries can be appended after the base entries.
    var list = base.GetInstallationParameters().ToList();
    // When IsConfigurable is false, only the base entries are returned.
    if (!IsConfigurable)
      return list;

    // Each separator gets a trailing space for display: "a;b" becomes "a; b".
    list.Add(new InstallationParameter(1, Strings.Str_WebAddress, WebAddresses.Replace(";", "; ")));
    // Template entries are listed only when the option value is positive and the database is new.
    if (DatabasePreconfigureOptions <= 0L || !IsNewDatabase)
      return list;

    // Only the low byte is kept before the cast to the flags enum, so bits above the eighth are
    // dropped.
    var value = (PredefinedTemplateType)(byte)DatabasePreconfigureOptions;
    if (value.HasFlag(PredefinedTemplateType.EnterpriseStructPath))
      list.Add(new InstallationParameter(2, Strings.Str_Preconfigure_AddVirtualDepartment, Strings.Str_Yes));
    // The productive-path entry appears only together with the enterprise-structure flag; the
    // productive flag on its own lists nothing.
    if (value.HasFlag(PredefinedTemplateType.EnterpriseStructPath) && value.HasFlag(PredefinedTemplateType.ProductivePath))
      list.Add(new InstallationParameter(2, Strings.Str_Preconfigure_AddProductivePath, Strings.Str_Yes));
    if (value.HasFlag(PredefinedTemplateType.UsersPath))
      list.Add(new InstallationParameter(2, Strings.Str_Preconfigure_AddUsersAndGroups, Strings.Str_Yes));

    return list;
  }

  public override string[] VariableNames { get; } =
  [
    "HostInstall",
    "HostInstallFolder",
    "HostPort",
    "HostUserName",
    "HostUserNameFull",
    "HostUserPassword",
    "HostDatabaseTrustServerCertificate",
    "HostDatabaseAuthType",
    "HostDatabasePooling",
    "HostDatabaseMinPoolSize",
    "HostDatabaseMaxPoolSize",
    "HostDatabaseAuthUserName",
    "HostDatabaseAuthUserPassword",
    "HostDatabasePort",
    "HostDatabaseProvider",
    "HostConnectionString",
    "HostDatabasePreconfigure",
    "HostDatabaseInstance",
    "HostDatabaseName",
    "HostSystemLocale",
    "HostWebAddresses",
    "HostIsLocalSystem",
    "HostDataExchangePort",
  ];

  /// <summary>
  /// The web port for this module is held in HostPort, not in a variable named HostWebPort.
  /// </summary>
  protected override string NeedToBeInstalledKey => "HostInstall";
  protected override string InstallFolderKey => "HostInstallFolder";
  protected override string? WebPortKey => "HostPort";
  protected override string? DatabaseProviderKey => "HostDatabaseProvider";
  protected override string? DataBasePortKey => "HostDatabasePort";
  protected override string? DatabaseTrustServerCertificateKey => "HostDatabaseTrustServerCertificate";
  protected override string? DatabaseAuthTypeKey => "HostDatabaseAuthType";
  protected override string? DatabasePoolingKey => "HostDatabasePooling";
  protected override string? DatabaseMinPoolSizeKey => "HostDatabaseMinPoolSize";
  protected override string? DatabaseMaxPoolSizeKey => "HostDatabaseMaxPoolSize";
  protected override string? DatabaseAuthUserNameKey => "HostDatabaseAuthUserName";
  protected override string? DatabaseAuthUserPasswordKey => "HostDatabaseAuthUserPassword";
  protected override string ConnectionStringKey => "HostConnectionString";
  protected override string DatabaseInstanceKey => "HostDatabaseInstance";
  protected override string DatabaseNameKey => "HostDatabaseName";
  protected override string IsNewDatabaseKey => "HostIsNewDatabase";
  protected override string UserNameFullKey => "HostUserNameFull";
  protected override string UserPasswordKey => "HostUserPassword";
  internal override string IsLocalSystemKey => "HostIsLocalSystem";

  public HostModel(IEngineProxy engine) : base(engine)
  {
    // Normalizes the settings on construction, so the properties are consistent before any
    // configuration upload.
    FixProps();
    ReturnPortInInstallationParameters = false;
  }
}
