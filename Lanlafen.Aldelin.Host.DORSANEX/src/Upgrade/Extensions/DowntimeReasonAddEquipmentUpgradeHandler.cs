/*
 * Backfills DowntimeReason's Equipment.Id column in OnComplete, copying the Equipment.Id of the
 * EquipmentStateRecord reached through each reason's DowntimeInfo. The constructor decides whether
 * work is needed by checking that the column is absent; OnUpgrade resolves the logger, and
 * OnComplete reads the id range, then runs one raw SQL UPDATE per 100000-id slice. Only the
 * sqlserver and postgresql providers are handled; any other provider name throws
 * NotSupportedException.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;

public class DowntimeReasonAddEquipmentUpgradeHandler : DorsanexUpgradeHandlerExtension
{
  private readonly bool needUpgrade;
  private ILogger<DowntimeReasonAddEquipmentUpgradeHandler> logger;
  private const long DefaultBatchSize = 100_000;

  private static DbCommand CreateCmd()
  {
    // Commands share the upgrade's current connection and transaction, so the updates commit or
    // roll back with the rest of the upgrade; a timeout of 0 lets a long batch run without limit.
    var cmd = UpgradeContext.Current.Connection.CreateCommand();
    cmd.Transaction = UpgradeContext.Current.Transaction;
    cmd.CommandTimeout = 0;
    return cmd;
  }

  private static (long Min, long Max) GetIdBounds(DbCommand cmd, string provider)
  {
    cmd.Parameters.Clear();

    cmd.CommandText = provider switch
    {
      "sqlserver"  => "SELECT MIN([Id]), MAX([Id]) FROM [DowntimeReason];",
      "postgresql" => "SELECT MIN(\"Id\"), MAX(\"Id\") FROM \"DowntimeReason\";",
      _            => throw new NotSupportedException(provider),
    };

    using var reader = cmd.ExecuteReader();
    var minId = long.MaxValue;
    var maxId = long.MinValue;
    if (reader.Read())
    {
      minId = reader.IsDBNull(0) ? long.MaxValue : Convert.ToInt64(reader.GetValue(0));
      maxId = reader.IsDBNull(1) ? long.MinValue : Convert.ToInt64(reader.GetValue(1));
    }
    
    // MIN and MAX are NULL on an empty table; returning (1, 0) makes min greater than max, so
    // OnComplete skips the loop.
    return (minId == long.MaxValue || maxId == long.MinValue) ? (1, 0) : (minId, maxId);
  }

  private static void AddRangeParameters(DbCommand cmd, long start, long end)
  {
    var p1 = cmd.CreateParameter();
    p1.ParameterName = "@startId";
    p1.DbType = DbType.Int64;
    p1.Value = start;

    var p2 = cmd.CreateParameter();
    p2.ParameterName = "@endId";
    p2.DbType = DbType.Int64;
    p2.Value = end;

    cmd.Parameters.Add(p1);
    cmd.Parameters.Add(p2);
  }

  /// <summary>
  /// Only rows whose Equipment.Id is NULL or differs from the record's are touched, so rerunning a
  /// slice leaves rows that already match alone.
  /// </summary>
  private static string GetSqlServerBatchUpdateSql() =>
    """
    UPDATE dr
    SET [Equipment.Id] = e.[Equipment.Id]
    FROM [DowntimeReason] AS dr
    JOIN [DowntimeInfo] AS di ON di.[Id] = dr.[DowntimeInfo.Id]
    JOIN [EquipmentStateRecord] AS e ON e.[Id] = di.[Record.Id]
    WHERE dr.[Id] BETWEEN @startId AND @endId
      AND (dr.[Equipment.Id] IS NULL OR dr.[Equipment.Id] <> e.[Equipment.Id]);
    """;

  /// <summary>
  /// IS DISTINCT FROM treats NULL as a comparable value, covering both the NULL case and the
  /// mismatch case in one test.
  /// </summary>
  private static string GetPostgresBatchUpdateSql() =>
    """
    UPDATE "DowntimeReason" dr
    SET "Equipment.Id" = e."Equipment.Id"
    FROM "DowntimeInfo" di
    JOIN "EquipmentStateRecord" e ON di."Record.Id" = e."Id"
    WHERE di."Id" = dr."DowntimeInfo.Id"
      AND dr."Id" BETWEEN @startId AND @endId
      AND (dr."Equipment.Id" IS DISTINCT FROM e."Equipment.Id");
    """;

  public override void OnUpgrade(HostUpgradeContext upgradeContext)
  {
    base.OnUpgrade(upgradeContext);
    
    logger = upgradeContext.ServiceProvider.GetRequiredService<ILogger<DowntimeReasonAddEquipmentUpgradeHandler>>();
  }

  public override void OnComplete(Domain domain)
  {
    base.OnComplete(domain);
    
    if (!needUpgrade)
    {
      return;
    }
    
    var provider = domain.StorageProviderInfo.ProviderName;

    long minId, maxId;
    using (var boundsCmd = CreateCmd())
    {
      (minId, maxId) = GetIdBounds(boundsCmd, provider);
    }
    logger?.LogInformation("DowntimeReason ids are in range [{MinId}, {MaxId}].", minId, maxId);

    if (minId <= maxId)
    {
      var totalUpdated = 0;
      var sw = Stopwatch.StartNew();
      
      // Slices follow ids, not rows: with ids 5 to 250000 the batches are [5, 100004], [100005,
      // 200004] and [200005, 300004], both ends inclusive through BETWEEN, so gaps in the ids just
      // give smaller counts.
      for (long batchStart = minId; batchStart <= maxId; batchStart += DefaultBatchSize)
      {
        var batchEnd = batchStart + DefaultBatchSize - 1;

        int batchCount;
        using (var cmd = CreateCmd())
        {
          cmd.CommandText = provider switch
          {
            "sqlserver"  => GetSqlServerBatchUpdateSql(),
            "postgresql" => GetPostgresBatchUpdateSql(),
            _ => throw new NotSupportedException(provider),
          };

          AddRangeParameters(cmd, batchStart, batchEnd);
          batchCount = cmd.ExecuteNonQuery();
          totalUpdated += batchCount;
        }
        
        // Speed is the cumulative row count divided by total elapsed seconds, truncated to int.
        var speed = (int) (totalUpdated / sw.Elapsed.TotalSeconds);
        logger?.LogInformation("Updated {Rows} rows in batch, total {TotalRows}, speed {Speed} rows/sec.",
          batchCount, totalUpdated, speed);
      }
    }

    logger?.LogInformation("DowntimeReasons updated.");
  }

  public DowntimeReasonAddEquipmentUpgradeHandler()
  {
    // Computed at construction: the backfill runs only when the Equipment.Id column does not exist
    // yet at that point.
    needUpgrade = !UpgradeUtils.ColumnExists("DowntimeReason", "Equipment.Id");
  }
}
