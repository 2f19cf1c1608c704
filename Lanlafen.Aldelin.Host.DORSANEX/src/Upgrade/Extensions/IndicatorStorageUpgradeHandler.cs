/*
 * Migrates the Indicator table during a schema upgrade: legacy store columns are dropped,
 * FileStoreDaysLimit is made nullable, and rows still holding the configured default limit are
 * reset to null. The constructor sets a flag from the existing schema. AddUpgradeHints emits the
 * schema hints and may clear that flag. OnComplete runs later on the upgraded domain and rewrites
 * the data only if the flag is still set.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Lanlafen.Orm.Services;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Aldelin.Host.Base;

// ReSharper disable once CheckNamespace
namespace Lanlafen.Aldelin.Host.DORSANEX.Upgrade.Extensions;

public class IndicatorStorageUpgradeHandler : DorsanexUpgradeHandlerExtension
{
    private const string StoreTypeColumnName = "StoreType";
    private const string MemoryStorePeriodLimitColumnName = "MemoryStorePeriodLimit";
    private const string MemoryStoreLimitByCountColumnName = "MemoryStoreLimitByCount";

    private const string SetStoreLimitNullIfEqualsMsSql = """
        UPDATE [Indicator]
        SET [FileStoreDaysLimit] = null
        WHERE [FileStoreDaysLimit] = @fileStoreDaysLimit
        """;
    private const string SetStoreLimitNullIfEqualsPgSql = """
        UPDATE "Indicator"
        SET "FileStoreDaysLimit" = null
        WHERE "FileStoreDaysLimit" = @fileStoreDaysLimit
        """;

    /// <summary>
    /// Gates the data update in OnComplete; AddUpgradeHints clears it when FileStoreDaysLimit needs
    /// no type change.
    /// </summary>
    private bool needUpgrade;

    public override void AddUpgradeHints(ISet<UpgradeHint> hints)
    {
        base.AddUpgradeHints(hints);

        if (!needUpgrade) return;

        if (UpgradeUtils.ColumnExists("Indicator", StoreTypeColumnName))
        {
            hints.Add(new RemoveFieldHint(typeof(Indicator), StoreTypeColumnName));
        }
        if (UpgradeUtils.ColumnExists("Indicator", MemoryStorePeriodLimitColumnName))
        {
            hints.Add(new RemoveFieldHint(typeof(Indicator), MemoryStorePeriodLimitColumnName));
        }
        if (UpgradeUtils.ColumnExists("Indicator", MemoryStoreLimitByCountColumnName))
        {
            hints.Add(new RemoveFieldHint(typeof(Indicator), MemoryStoreLimitByCountColumnName));
        }

        var columnExists = UpgradeUtils.IsColumnNullable("Indicator", "FileStoreDaysLimit");
        // Only a column reported as non-nullable gets a type change; a result with no value or an
        // already nullable column takes the else branch.
        if (columnExists.HasValue && !columnExists.Value)
        {
            hints.Add(new ChangeFieldTypeHint(typeof(Indicator), "FileStoreDaysLimit"));
        }
        else
        {
            // The column removals above are still hinted, but no stored limits are nulled.
            needUpgrade = false;
        }
    }

    public override void OnComplete(Domain domain)
    {
        base.OnComplete(domain);

        if (!needUpgrade) return;

        var defaultFileStoreDaysLimit = HostUpgradeScope.CurrentUpgradeContext
            .ServiceProvider.GetRequiredService<DorsanexSettings>().Indicators.FileStoreDaysLimit!.Value;

        using var session = domain.OpenSession(SessionType.System);
        using var _ = session.Activate();
        using var transaction = session.OpenTransaction();

        using (var command = session.Services.Get<DirectSqlAccessor>().CreateCommand())
        {
            // Picks bracket or double-quote identifier quoting by provider name; any other
            // provider throws before the command runs.
            command.CommandText = UpgradeContext.Current.Configuration.ConnectionInfo.Provider switch
            {
                "sqlserver" => SetStoreLimitNullIfEqualsMsSql,
                "postgresql" => SetStoreLimitNullIfEqualsPgSql,
                var signature => throw new Exception($"Unexpected DB connection provider: {signature}")
            };

            // The configured default is passed as a parameter, so with a default of 30, rows
            // storing 30 become null while a row storing 45 keeps it.
            var limitParam = command.CreateParameter();
            limitParam.ParameterName = "@fileStoreDaysLimit";
            limitParam.Value = defaultFileStoreDaysLimit;
            command.Parameters.Add(limitParam);
            command.ExecuteNonQuery();

            // Reached only after ExecuteNonQuery returns, so a failed update never completes the
            // transaction.
            transaction.Complete();
        }
    }

    public IndicatorStorageUpgradeHandler()
    {
        // Computed once at construction: work is needed only when the Indicator table exists and
        // has FileStoreDaysLimit or any of the three legacy columns.
        needUpgrade = UpgradeUtils.TableExists("Indicator")
            && (UpgradeUtils.ColumnExists("Indicator", "FileStoreDaysLimit")
                || UpgradeUtils.ColumnExists("Indicator", StoreTypeColumnName)
                || UpgradeUtils.ColumnExists("Indicator", MemoryStorePeriodLimitColumnName)
                || UpgradeUtils.ColumnExists("Indicator", MemoryStoreLimitByCountColumnName));
    }
}
