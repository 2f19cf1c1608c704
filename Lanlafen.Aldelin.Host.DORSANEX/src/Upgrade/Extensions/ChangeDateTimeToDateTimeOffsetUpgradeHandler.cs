/*
 * Upgrade extension that moves eight timestamp columns from DateTime to DateTimeOffset.
 * AddUpgradeHints marks each field's type as changed. After the domain is built, OnComplete
 * rewrites every row with provider-specific SQL, so that stored local times gain the application
 * server's time zone offset. The constructor decides once whether this work is needed. OnUpgrade
 * resolves the logger that OnComplete uses. All commands run on the current upgrade connection and
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Sql;
using TimeZoneConverter;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions
{
  /// <summary>
  /// Обновление с DateTime на DateTimeOffset
  /// </summary>
  public class ChangeDateTimeToDateTimeOffsetUpgradeHandler : DorsanexUpgradeHandlerExtension
  {
    /// <summary>
    /// Computed only from MessageEvent.TimeStamp. All eight columns are converted, or all are
    /// skipped, based on that one check.
    /// </summary>
    private readonly bool needUpgrade;
    private ILogger<ChangeDateTimeToDateTimeOffsetUpgradeHandler> logger;

    public override void AddUpgradeHints(ISet<UpgradeHint> hints)
    {
      base.AddUpgradeHints(hints);

      // Each hint pairs with an entry in the table list in OnComplete, which converts that
      // column's stored values.
      hints.Add(new ChangeFieldTypeHint(typeof(FormLogin), nameof(FormLogin.LastUpdate)));

      hints.Add(new ChangeFieldTypeHint(typeof(MachineModeEvent), nameof(MachineModeEvent.TimeStamp)));
      hints.Add(new ChangeFieldTypeHint(typeof(MachineStateEvent), nameof(MachineStateEvent.TimeStamp)));
      hints.Add(new ChangeFieldTypeHint(typeof(MachineStatisticsEvent), nameof(MachineStatisticsEvent.TimeStamp)));
      hints.Add(new ChangeFieldTypeHint(typeof(NCProgramEvent), nameof(NCProgramEvent.TimeStamp)));
      hints.Add(new ChangeFieldTypeHint(typeof(NCSubProgramEvent), nameof(NCSubProgramEvent.TimeStamp)));
      hints.Add(new ChangeFieldTypeHint(typeof(MessageEvent), nameof(MessageEvent.TimeStamp)));

      hints.Add(new ChangeFieldTypeHint(typeof(MessageEvent), nameof(MessageEvent.EndTimeStamp)));
    }

    public override void OnUpgrade(HostUpgradeContext upgradeContext)
    {
      base.OnUpgrade(upgradeContext);
      // If this has not run before OnComplete, logger stays null and the `?.` calls skip logging.
      logger = upgradeContext.ServiceProvider.GetRequiredService<ILogger<ChangeDateTimeToDateTimeOffsetUpgradeHandler>>();
    }

    /// <summary>
    /// Enlists the command in the upgrade transaction. A CommandTimeout of 0 means no time limit,
    /// because full-table updates can run long.
    /// </summary>
    private static DbCommand CreateCmd()
    {
      var cmd = UpgradeContext.Current.Connection.CreateCommand();
      cmd.Transaction = UpgradeContext.Current.Transaction;
      cmd.CommandTimeout = 0;
      return cmd;
    }

    static string GetSqlServerUpdateSql(string table, string column)
    {
      // AT TIME ZONE with a Windows zone name attaches the offset in force on each value's own
      // date. For example, 2023-07-01 10:00 in W. Europe Standard Time becomes 2023-07-01 10:00
      // +02:00.
      return $"UPDATE [{table}] SET {column} = CONVERT(datetime, {column}) AT TIME ZONE @tz;";
    }

    static string GetPostgresUpdateSql(string table, string column)
    {
      // Reads the stored value in the session time zone, then reads it again in the time zone
      // passed in as @tz.
      return $"UPDATE \"{table}\" SET \"{column}\" = (\"{column}\" AT TIME ZONE current_setting('TimeZone')) AT TIME ZONE @tz;";
    }

    public override void OnComplete(Lanlafen.Orm.Domain domain)
    {
      base.OnComplete(domain);
      if (!needUpgrade)
      {
        return;
      }

      var provider = domain.StorageProviderInfo.ProviderName;
      // The offset comes from the application server's current clock, including any daylight
      // saving in effect now. It is compared with the PostgreSQL session offset below.
      var tsOffset = DateTimeOffset.Now.Offset;

      // Formats the offset as ±HH:MM to match PostgreSQL's TZH:TZM output. TimeSpan parts are
      // negative for negative offsets, hence Abs. For example, -03:30 gives "-03:30" and +05:45
      // gives "+05:45".
      var sign = tsOffset < TimeSpan.Zero ? "-" : "+";
      var h = Math.Abs(tsOffset.Hours);
      var m = Math.Abs(tsOffset.Minutes);
      var tz = $"{sign}{h:00}:{m:00}";

      var tables = new List<(string Table, string Column)>
      {
        (nameof(FormLogin), nameof(FormLogin.LastUpdate)),
        (nameof(MachineModeEvent), nameof(MachineModeEvent.TimeStamp)),
        (nameof(MachineStateEvent), nameof(MachineStateEvent.TimeStamp)),
        (nameof(MachineStatisticsEvent), nameof(MachineStatisticsEvent.TimeStamp)),
        (nameof(NCProgramEvent), nameof(NCProgramEvent.TimeStamp)),
        (nameof(NCSubProgramEvent), nameof(NCSubProgramEvent.TimeStamp)),
        (nameof(MessageEvent), nameof(MessageEvent.TimeStamp)),
        (nameof(MessageEvent), nameof(MessageEvent.EndTimeStamp))
      };

      // On PostgreSQL, when the session offset string equals tz (for example both are "+03:00"),
      // the method returns without rewriting any column.
      if (provider == WellKnown.Provider.PostgreSql)
      {
        using var cmd = CreateCmd();
        cmd.CommandText = "SELECT to_char(now(), 'TZH:TZM') AS offset;";
        // A null result leaves sqlOffset null, which never equals tz, so the conversion proceeds.
        var sqlOffset = cmd.ExecuteScalar()?.ToString();
        if (sqlOffset == tz)
        {
          return;
        }
      }

      // Every row is read in the application server's time zone, with the offset of the row's own
      // date. SQL Server takes the Windows id of the zone, PostgreSQL the IANA id.
      var zone = TimeZoneInfo.Local;
      // HasIanaId decides whether zone.Id needs converting. For example, a local zone of
      // Europe/Berlin is sent to SQL Server as W. Europe Standard Time and to PostgreSQL
      // unchanged.
      var zoneId = provider == WellKnown.Provider.SqlServer
        ? (zone.HasIanaId ? TZConvert.IanaToWindows(zone.Id) : zone.Id)
        : (zone.HasIanaId ? zone.Id : TZConvert.WindowsToIana(zone.Id));

      logger?.LogInformation("Upgrade DateTime to DateTimeOffset started...");
      foreach (var (table, column) in tables)
      {
        logger?.LogInformation("Upgrade DateTime to DateTimeOffset for column={Table}.{Column} started...", table, column);
        using var cmd = CreateCmd();
        // Any other provider throws NotSupportedException on the first column, before any row is
        // changed.
        cmd.CommandText = provider switch
        {
          WellKnown.Provider.SqlServer => GetSqlServerUpdateSql(table, column),
          WellKnown.Provider.PostgreSql => GetPostgresUpdateSql(table, column),
          _ => throw new NotSupportedException(provider)
        };
        // The zone id is bound as a parameter instead of being spliced into the SQL text.
        var parameter = cmd.CreateParameter();
        parameter.ParameterName = "@tz";
        parameter.Value = zoneId;
        cmd.Parameters.Add(parameter);
        // Each column is updated by its own command within the same transaction. An exception here
        // ends the loop and leaves the later columns unconverted.
        cmd.ExecuteNonQuery();
        logger?.LogInformation("Upgrade DateTime to DateTimeOffset for column={Table}.{Column} completed.", table, column);
      }

      logger?.LogInformation("Upgrade DateTime to DateTimeOffset completed.");
    }


    public ChangeDateTimeToDateTimeOffsetUpgradeHandler()
    {
      // Runs before the column type changes. Once MessageEvent.TimeStamp is no longer DateTime,
      // OnComplete does nothing.
      needUpgrade = UpgradeUtils.GetColumnType("MessageEvent", "TimeStamp") == SqlType.DateTime;
    }
  }
}
