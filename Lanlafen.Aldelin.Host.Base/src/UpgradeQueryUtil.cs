/*
 * Holds per-provider SQL that reads whether a column is nullable, keyed by the provider names
 * sqlserver and postgresql, and converts the first field of a reader's current row into a bool.
 * The {0} and {1} placeholders are left for the caller to fill with the table and column parameter
 * names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using DORSANEX.Core.Mapping;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Sql;
using Lanlafen.Sql.Compiler;
using Lanlafen.Sql.Drivers.PostgreSql;
using Lanlafen.Sql.Drivers.SqlServer;
using Lanlafen.Sql.Dml;
using Lanlafen.Sql.Model;
using Table = Lanlafen.Sql.Model.Table;
using UniqueConstraint = Lanlafen.Sql.Model.UniqueConstraint;
using Lanlafen.Orm.Services;

namespace Lanlafen.Aldelin.Host.Base
{
  public static class UpgradeQueryUtil
  {
    public const string MsSqlProvider = "sqlserver";
    public const string PgSqlProvider = "postgresql";

    private const string CheckColumnNullabilityMsSql = @"
        SELECT c.is_nullable
        FROM sys.columns c
        INNER JOIN sys.tables t on t.object_id = c.object_id
        INNER JOIN sys.schemas s on s.schema_id = t.schema_id
        WHERE t.name = {0}
        AND c.name = {1}";

    private const string CheckColumnNullabilityPgSql = @"
        SELECT is_nullable
        FROM information_schema.columns
        WHERE table_name = {0}
        AND column_name =  {1}";


    public static readonly Dictionary<string, string> CheckColumnNullabilitySql = new Dictionary<string, string>
    {
      { UpgradeQueryUtil.MsSqlProvider, CheckColumnNullabilityMsSql },
      { UpgradeQueryUtil.PgSqlProvider, CheckColumnNullabilityPgSql }
    };


    public static bool? GetBooleanScalar(DbDataReader reader, string provider)
    {
      switch(provider) {
        case UpgradeQueryUtil.MsSqlProvider:
          return reader.GetBoolean(0);
        case UpgradeQueryUtil.PgSqlProvider:
          // information_schema returns the text YES or NO, so "yes" in any case gives true and
          // anything else gives false. A provider outside the two keys yields null. The reader
          // must already be positioned on a row.
          return string.Equals(reader.GetString(0), "YES", StringComparison.OrdinalIgnoreCase);
        default:
          return null;
      }
    }
  }
}
