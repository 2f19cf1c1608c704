/*
 * Configures and builds the ORM domain from the database connection options. The constructor
 * copies the table-rebuild settings into static UpgradeHandler fields, so they are set
 * process-wide before BuildDomain runs. BuildDomain creates a configuration with three named
 * sessions, registers the types from each listed assembly and picks an upgrade mode. It then
 * builds the domain inside a host upgrade scope. If the build fails, it may mark pending extra
 * fields as suspicious and ask for a restart.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Reflection;
using System.Transactions;
using DORSANEX.Core.Cleaning;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Settings.Model;
using Microsoft.Extensions.Options;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DomainBuilder
  {
    private readonly IOptions<DatabaseConnectionOptions> connectionOptions;
    private readonly IServiceProvider serviceProvider;
    /// <summary>
    /// Only these assemblies have their types registered with the domain configuration in
    /// BuildDomain.
    /// </summary>
    public static IReadOnlyCollection<Assembly> DomainAssemblies { get; } = [
      typeof(DorsanexHostInitializer).Assembly,
      typeof(SecurityInitializer).Assembly,
      typeof(IBooleanSetting).Assembly,
      typeof(DORSANEXLocalization).Assembly,
      typeof(DatabaseContext).Assembly,
      typeof(ClearSetting).Assembly,
    ];

    /// <summary>
    /// For PostgreSQL, Command Timeout=65535 is appended to the connection string unless the string
    /// already mentions a command timeout (the check ignores case). That session also gets its own
    /// connection info. For other providers the System session keeps the domain connection. In both
    /// cases the session's default command timeout is 65535.
    /// </summary>
    private static SessionConfiguration GetSystemSessionConfiguration(DatabaseConnectionOptions connectionOptions)
    {
      if (connectionOptions.Provider == "postgresql")
      {
        var connectionString = connectionOptions.ConnectionString;
        if (!connectionOptions.ConnectionString.Contains("command timeout", StringComparison.OrdinalIgnoreCase))
        {
          connectionString += ";Command Timeout=65535;";
        }
        return new SessionConfiguration("System", SessionOptions.ClientProfile)
        {
          DefaultCommandTimeout = 65535,
          DefaultIsolationLevel = IsolationLevel.ReadCommitted,
          ConnectionInfo = new ConnectionInfo(connectionOptions.Provider, connectionString)
        };
      }

      return new SessionConfiguration("System", SessionOptions.ClientProfile)
      {
        DefaultCommandTimeout = 65535,
        DefaultIsolationLevel = IsolationLevel.ReadCommitted
      };
    }

    private DomainConfiguration CreateDomainConfiguration()
    {
      // The Default and KeyGenerator sessions share the domain connection and keep the standard
      // command timeout. All three sessions use ReadCommitted.
      var domainConfiguration = new DomainConfiguration(connectionOptions.Value.Provider, connectionOptions.Value.ConnectionString);
      domainConfiguration.Sessions.Add(GetSystemSessionConfiguration(connectionOptions.Value));
      domainConfiguration.Sessions.Add(new SessionConfiguration("Default", SessionOptions.ClientProfile)
      {
        DefaultIsolationLevel = IsolationLevel.ReadCommitted
      });
      domainConfiguration.Sessions.Add(new SessionConfiguration("KeyGenerator", SessionOptions.ClientProfile)
      {
        DefaultIsolationLevel = IsolationLevel.ReadCommitted
      });

      return domainConfiguration;
    }

    public DomainBuilder(IOptions<DatabaseConnectionOptions> connectionOptions, IServiceProvider serviceProvider)
    {
      this.connectionOptions = connectionOptions;
      this.serviceProvider = serviceProvider;
      // These are static assignments, so each new DomainBuilder overwrites these process-wide
      // upgrade settings.
      UpgradeHandler.RebuildTablesEnabled = connectionOptions.Value.RebuildTables;
      UpgradeHandler.MaxRecordSizeToRebuildTables = connectionOptions.Value.MaxRecordSize;
    }

    public Domain BuildDomain()
    {
      var domainConfiguration = CreateDomainConfiguration();

      foreach (var assembly in DomainAssemblies)
      {
        domainConfiguration.Types.Register(assembly);
      }
      // Parsing is case-sensitive. A null string or any string that does not parse as a
      // DomainUpgradeMode falls back to PerformSafely.
      domainConfiguration.UpgradeMode = Enum.TryParse<DomainUpgradeMode>(connectionOptions.Value.UpgradeMode, out var upgradeMode) ? upgradeMode : DomainUpgradeMode.PerformSafely;

      // The upgrade scope carries the service provider and stays open for the whole Domain.Build
      // call. It is disposed when the method returns or throws.
      using var hostScope = new HostUpgradeScope(new HostUpgradeContext(serviceProvider));
      try
      {
        return Domain.Build(domainConfiguration);
      }
      catch (Exception e)
      {
        // On any build failure, tries to mark extra fields as suspicious using a fresh connection
        // to the database. If that succeeds, the original exception is wrapped in one that asks
        // for a restart. Otherwise the original exception is rethrown unchanged.
        if (ExtraFieldsSqlHelper.TryMarkAwaitingExtraFieldsAsSuspisious(new ConnectionInfo(connectionOptions.Value.Provider, connectionOptions.Value.ConnectionString)))
        {
          throw new InvalidOperationException("Suspicious extra fields were detected. They were disabled. Try to restart dorsanex host service one more time. Please, check extra fields configuration after restart is complete", e);
        }

        throw;
      }
    }
  }
}
