/*
 * Groups setting key strings in nested static classes named after the PackageType members, with
 * VNC and KPI in capitals. Each constant is set with nameof itself, so its value is exactly its
 * identifier text; for example, Host.HostPort is "HostPort". Each key starts with its group's
 * prefix (Host, Server, Vnc, Audit, Kpi, ToolManagement, Messenger, Installation). No prefix
 * begins another, so no two keys in the whole class share a value. The classes hold only
 * constants, with no state and no call order.
 */
namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// Because these are const strings, their text is copied into each compiled caller, so changing
  /// one takes effect in another assembly only after that assembly is rebuilt.
  /// </summary>
  public static class ModuleSettingIndentifiers
  {
    /// <summary>
    /// The largest group has 23 keys: the 17 keys that Audit, KPI, ToolManagement and Messenger
    /// also declare under their own prefixes, minus WebPort, plus HostPort, HostUserName,
    /// HostDatabasePort, HostDatabasePreconfigure, HostSystemLocale, HostWebAddresses and
    /// HostDataExchangePort.
    /// </summary>
    public static class Host
    {
      /// <summary>
      /// Renaming a constant also changes its value, because nameof yields the new identifier; for
      /// example, renaming HostInstall to HostSetup makes the key "HostSetup".
      /// </summary>
      public const string HostInstall = nameof(HostInstall);
      public const string HostInstallFolder = nameof(HostInstallFolder);
      /// <summary>
      /// Host has no WebPort key, and HostPort is a separate key from HostDatabasePort and
      /// HostDataExchangePort.
      /// </summary>
      public const string HostPort = nameof(HostPort);
      /// <summary>
      /// Host is the only group with both a UserName and a UserNameFull key, and the two are
      /// distinct strings.
      /// </summary>
      public const string HostUserName = nameof(HostUserName);
      public const string HostUserNameFull = nameof(HostUserNameFull);
      public const string HostUserPassword = nameof(HostUserPassword);

      /// <summary>
      /// The database keys start here. The same names appear under each prefix in Audit, KPI,
      /// ToolManagement and Messenger in a different order, which has no effect on any value.
      /// </summary>
      public const string HostDatabaseTrustServerCertificate = nameof(HostDatabaseTrustServerCertificate);
      public const string HostDatabaseAuthType = nameof(HostDatabaseAuthType);
      public const string HostDatabaseAuthUserName = nameof(HostDatabaseAuthUserName);
      public const string HostDatabaseAuthUserPassword = nameof(HostDatabaseAuthUserPassword);
      public const string HostDatabasePooling = nameof(HostDatabasePooling);
      /// <summary>
      /// The minimum and maximum pool sizes are separate keys, and nothing in this class relates
      /// their values.
      /// </summary>
      public const string HostDatabaseMinPoolSize = nameof(HostDatabaseMinPoolSize);
      public const string HostDatabaseMaxPoolSize = nameof(HostDatabaseMaxPoolSize);
      public const string HostDatabasePort = nameof(HostDatabasePort);
      public const string HostDatabaseProvider = nameof(HostDatabaseProvider);
      public const string HostConnectionString = nameof(HostConnectionString);
      public const string HostDatabasePreconfigure = nameof(HostDatabasePreconfigure);
      public const string HostDatabaseInstance = nameof(HostDatabaseInstance);
      public const string HostDatabaseName = nameof(HostDatabaseName);
      public const string HostSystemLocale = nameof(HostSystemLocale);
      public const string HostWebAddresses = nameof(HostWebAddresses);
      public const string HostIsLocalSystem = nameof(HostIsLocalSystem);
      /// <summary>
      /// Only Server declares a matching key, ServerDataExchangePort; no other group has a
      /// data-exchange key.
      /// </summary>
      public const string HostDataExchangePort = nameof(HostDataExchangePort);
    }


    /// <summary>
    /// Six keys and no database keys. Server has ServerUserName and no UserNameFull key, the
    /// reverse of VNC, Audit, KPI, ToolManagement and Messenger.
    /// </summary>
    public static class Server
    {
      public const string ServerInstall = nameof(ServerInstall);
      public const string ServerInstallFolder = nameof(ServerInstallFolder);
      public const string ServerUserName = nameof(ServerUserName);
      public const string ServerUserPassword = nameof(ServerUserPassword);
      public const string ServerIsLocalSystem = nameof(ServerIsLocalSystem);
      public const string ServerDataExchangePort = nameof(ServerDataExchangePort);
    }

    /// <summary>
    /// The class is spelled VNC but its keys use the Vnc prefix, so the values read "VncInstall",
    /// "VncWebPort" and so on. It has six keys and no database keys.
    /// </summary>
    public static class VNC
    {
      public const string VncInstall = nameof(VncInstall);
      public const string VncInstallFolder = nameof(VncInstallFolder);
      public const string VncWebPort = nameof(VncWebPort);
      public const string VncUserNameFull = nameof(VncUserNameFull);
      public const string VncUserPassword = nameof(VncUserPassword);
      public const string VncIsLocalSystem = nameof(VncIsLocalSystem);
    }
    
    /// <summary>
    /// Audit, KPI, ToolManagement and Messenger each declare the same 17 names apart from the
    /// prefix: install, folder, web port, account, database connection and pooling keys, and
    /// IsLocalSystem.
    /// </summary>
    public static class Audit
    {
      public const string AuditInstall = nameof(AuditInstall);
      public const string AuditInstallFolder = nameof(AuditInstallFolder);
      public const string AuditWebPort = nameof(AuditWebPort);
      public const string AuditUserNameFull = nameof(AuditUserNameFull);
      public const string AuditUserPassword = nameof(AuditUserPassword);
      public const string AuditDatabaseAuthType = nameof(AuditDatabaseAuthType);
      public const string AuditDatabaseAuthUserName = nameof(AuditDatabaseAuthUserName);
      public const string AuditDatabaseAuthUserPassword = nameof(AuditDatabaseAuthUserPassword);
      public const string AuditDatabasePooling = nameof(AuditDatabasePooling);
      public const string AuditDatabaseMinPoolSize = nameof(AuditDatabaseMinPoolSize);
      public const string AuditDatabaseMaxPoolSize = nameof(AuditDatabaseMaxPoolSize);
      public const string AuditDatabaseTrustServerCertificate = nameof(AuditDatabaseTrustServerCertificate);
      public const string AuditDatabaseProvider = nameof(AuditDatabaseProvider);
      public const string AuditConnectionString = nameof(AuditConnectionString);
      public const string AuditDatabaseInstance = nameof(AuditDatabaseInstance);
      public const string AuditDatabaseName = nameof(AuditDatabaseName);
      public const string AuditIsLocalSystem = nameof(AuditIsLocalSystem);
    }
    
    /// <summary>
    /// The values follow the constant spelling rather than the class name, for example
    /// "KpiWebPort".
    /// </summary>
    public static class KPI
    {
      public const string KpiInstall = nameof(KpiInstall);
      public const string KpiInstallFolder = nameof(KpiInstallFolder);
      public const string KpiWebPort = nameof(KpiWebPort);
      public const string KpiUserNameFull = nameof(KpiUserNameFull);
      public const string KpiUserPassword = nameof(KpiUserPassword);
      public const string KpiDatabaseTrustServerCertificate = nameof(KpiDatabaseTrustServerCertificate);
      public const string KpiDatabaseAuthType = nameof(KpiDatabaseAuthType);
      public const string KpiDatabasePooling = nameof(KpiDatabasePooling);
      public const string KpiDatabaseMinPoolSize = nameof(KpiDatabaseMinPoolSize);
      public const string KpiDatabaseMaxPoolSize = nameof(KpiDatabaseMaxPoolSize);
      public const string KpiDatabaseAuthUserName = nameof(KpiDatabaseAuthUserName);
      public const string KpiDatabaseAuthUserPassword = nameof(KpiDatabaseAuthUserPassword);
      public const string KpiDatabaseProvider = nameof(KpiDatabaseProvider);
      public const string KpiConnectionString = nameof(KpiConnectionString);
      public const string KpiDatabaseInstance = nameof(KpiDatabaseInstance);
      public const string KpiDatabaseName = nameof(KpiDatabaseName);
      public const string KpiIsLocalSystem= nameof(KpiIsLocalSystem);
    }

    /// <summary>
    /// The same 17 keys as Audit under the ToolManagement prefix, which gives the longest values
    /// here, such as "ToolManagementDatabaseAuthUserPassword".
    /// </summary>
    public static class ToolManagement
    {
      public const string ToolManagementInstall = nameof(ToolManagementInstall);
      public const string ToolManagementInstallFolder = nameof(ToolManagementInstallFolder);
      public const string ToolManagementWebPort = nameof(ToolManagementWebPort);
      public const string ToolManagementUserNameFull = nameof(ToolManagementUserNameFull);
      public const string ToolManagementUserPassword = nameof(ToolManagementUserPassword);
      public const string ToolManagementDatabaseTrustServerCertificate = nameof(ToolManagementDatabaseTrustServerCertificate);
      public const string ToolManagementDatabaseAuthType = nameof(ToolManagementDatabaseAuthType);
      public const string ToolManagementDatabasePooling = nameof(ToolManagementDatabasePooling);
      public const string ToolManagementDatabaseMinPoolSize = nameof(ToolManagementDatabaseMinPoolSize);
      public const string ToolManagementDatabaseMaxPoolSize = nameof(ToolManagementDatabaseMaxPoolSize);
      public const string ToolManagementDatabaseAuthUserName = nameof(ToolManagementDatabaseAuthUserName);
      public const string ToolManagementDatabaseAuthUserPassword = nameof(ToolManagementDatabaseAuthUserPassword);
      public const string ToolManagementDatabaseProvider = nameof(ToolManagementDatabaseProvider);
      public const string ToolManagementConnectionString = nameof(ToolManagementConnectionString);
      public const string ToolManagementDatabaseInstance = nameof(ToolManagementDatabaseInstance);
      public const string ToolManagementDatabaseName = nameof(ToolManagementDatabaseName);
      public const string ToolManagementIsLocalSystem= nameof(ToolManagementIsLocalSystem);
    }
    /// <summary>
    /// The same 17 keys as Audit, here under the Messenger prefix.
    /// </summary>
    public static class Messenger
    {
      public const string MessengerInstall = nameof(MessengerInstall);
      public const string MessengerInstallFolder= nameof(MessengerInstallFolder);
      public const string MessengerWebPort= nameof(MessengerWebPort);
      public const string MessengerUserNameFull= nameof(MessengerUserNameFull);
      public const string MessengerUserPassword = nameof(MessengerUserPassword);
      public const string MessengerDatabaseTrustServerCertificate= nameof(MessengerDatabaseTrustServerCertificate);
      public const string MessengerDatabaseAuthType = nameof(MessengerDatabaseAuthType);
      public const string MessengerDatabasePooling = nameof(MessengerDatabasePooling);
      public const string MessengerDatabaseMinPoolSize = nameof(MessengerDatabaseMinPoolSize);
      public const string MessengerDatabaseMaxPoolSize = nameof(MessengerDatabaseMaxPoolSize);
      public const string MessengerDatabaseAuthUserName = nameof(MessengerDatabaseAuthUserName);
      public const string MessengerDatabaseAuthUserPassword= nameof(MessengerDatabaseAuthUserPassword);
      public const string MessengerDatabaseProvider = nameof(MessengerDatabaseProvider);
      public const string MessengerConnectionString= nameof(MessengerConnectionString);
      public const string MessengerDatabaseInstance= nameof(MessengerDatabaseInstance);
      public const string MessengerDatabaseName= nameof(MessengerDatabaseName);
      public const string MessengerIsLocalSystem = nameof(MessengerIsLocalSystem);
    }

    /// <summary>
    /// Holds the one key not tied to a module, InstallationLanguage, in a group that shares its
    /// name with the last PackageType member.
    /// </summary>
    public static class Installation
    {
      public const string InstallationLanguage = nameof(InstallationLanguage);
    }
  }

}
