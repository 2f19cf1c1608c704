/*
 * Schema and metadata helpers for database upgrades, all keyed off the provider in
 * UpgradeContext.Current's connection info. Existence checks and schema extraction build a fresh
 * driver with GetDriver and open their own connection. Commands from CreateSqlCommand run on the
 * UpgradeContext connection inside its transaction. IsColumnNullable, GetColumnType and
 * GetDatabaseAssemblyVersion first confirm the table or column through those checks, then query
 * through the upgrade connection, so a missing table or column yields null rather than an
 * exception. Column types from either provider are mapped onto one SqlType enumeration.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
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
  public static class UpgradeUtils
  {
    #region Public methods

    /// <summary>
    /// Throws ArgumentNullException for a null or empty name. The match against the default
    /// schema's table names uses ==, so it is exact and case-sensitive: "orders" does not find
    /// "Orders".
    /// </summary>
    public static bool TableExists(string tableName)
    {
      NullStringArgumentCheck((tableName, nameof(tableName)));
      var driver = GetDriver();
      using(var connection = driver.CreateConnection()) {
        connection.Open();
        return driver.ExtractDefaultSchema(connection).Tables.Any(x => x.Name == tableName);
      }
    }

    /// <summary>
    /// Returns the catalog name of the default schema, read over a separate connection;
    /// GetColumnType embeds it in its SQL Server command.
    /// </summary>
    public static string GetRealDatabaseName()
    {
      var driver = GetDriver();
      using(var connection = driver.CreateConnection()) {
        connection.Open();
        return driver.ExtractDefaultSchema(connection).Catalog.DbName;
      }
    }

    /// <summary>
    /// Takes its connection and transaction from UpgradeContext.Demand(), so the compiled command
    /// runs inside the upgrade's transaction.
    /// </summary>
    public static DbCommand CreateSqlCommand(SqlCompilationResult domCommand)
    {
      var context = UpgradeContext.Demand();
      var result = context.Connection.CreateCommand();
      result.Transaction = context.Transaction;
      result.CommandText = domCommand.GetCommandText();
      return result;
    }

    /// <summary>
    /// Both names must be non-empty, and the first failing name is the one reported. A table
    /// missing from the default schema gives false rather than an exception, and the column name
    /// match is exact.
    /// </summary>
    public static bool ColumnExists(string tableName, string columnName)
    {
      NullStringArgumentCheck((tableName, nameof(tableName)), (columnName, nameof(columnName)));

      var driver = GetDriver();
      using(var connection = driver.CreateConnection()) {
        connection.Open();
        var table = driver.ExtractDefaultSchema(connection).Tables[tableName];
        if(table!=null)
          return SqlDml.TableRef(table).Columns.Any(x => x.Name==columnName);
        return false;
      }
    }

    /// <summary>
    /// Returns null when either end column is missing. Returns true only for a single-column
    /// foreign key on table.column that references referencedTable.referencedColumn, with all names
    /// compared case-insensitively; otherwise returns false, so multi-column keys never match. The
    /// schema comes from the caller, and schema.Tables[table] is dereferenced without a null check.
    /// </summary>
    public static bool? ForeignKeyExists(string table, string column, string referencedTable, string referencedColumn, Schema schema)
    {
      if(!ColumnExists(table, column) || !ColumnExists(referencedTable, referencedColumn)) return null;

      foreach(var tableConstraint in schema.Tables[table].TableConstraints) {
        if(tableConstraint is ForeignKey foreignKey)
          if(foreignKey.Columns.Count == 1 && string.Compare(foreignKey.Columns[0].Name, column, StringComparison.OrdinalIgnoreCase) == 0 &&
            string.Compare(foreignKey.ReferencedTable.Name, referencedTable, StringComparison.OrdinalIgnoreCase) == 0 &&
            foreignKey.ReferencedColumns.Count == 1 && string.Compare(foreignKey.ReferencedColumns[0].Name, referencedColumn, StringComparison.OrdinalIgnoreCase) == 0)
            return true;
      }
      return false;
    }

    /// <summary>
    /// Reads nullability with the provider's catalog query from UpgradeQueryUtil, sending the table
    /// and column as parameters. Returns null when the column is missing, the provider has no
    /// query, or no row comes back.
    /// </summary>
    public static bool? IsColumnNullable(string tableName, string columnName)
    {
      if(!ColumnExists(tableName, columnName))
      {
        return null;
      }
      using(var cmd = CreateSqlCommand())
      {
        // A CommandTimeout of 0 makes the command wait without limit.
        cmd.CommandTimeout = 0;
        var provider = UpgradeContext.Current.Configuration.ConnectionInfo.Provider;
        if(!UpgradeQueryUtil.CheckColumnNullabilitySql.TryGetValue(provider, out var sql))
        {
          return null;
        }

        // Fills the {0} and {1} placeholders with parameter names, so the PostgreSQL text ends as
        // table_name = @tableName AND column_name = @columnName, and the actual values travel as
        // parameters.
        cmd.CommandText = string.Format(sql, "@tableName", "@columnName");
        var parameter = cmd.CreateParameter();
        parameter.ParameterName = "@tableName";
        parameter.Value = tableName;
        cmd.Parameters.Add(parameter);
        parameter = cmd.CreateParameter();
        parameter.ParameterName = "@columnName";
        parameter.Value = columnName;
        cmd.Parameters.Add(parameter);

        using(var reader = cmd.ExecuteReader())
        {
          if(!reader.Read())
          {
            return null;
          }
          return UpgradeQueryUtil.GetBooleanScalar(reader, provider);
        }
      }
    }

    /// <summary>
    /// Maps a column's type onto SqlType. For SQL Server, it reads the ProviderType of the first
    /// schema-table row from a metadata-only select. For PostgreSQL, it reads data_type from
    /// information_schema and maps the name. A missing column, or a provider other than the two,
    /// yields null; only memory gets that far, because GetDriver throws for any other provider.
    /// </summary>
    public static SqlType? GetColumnType(string tableName, string columnName)
    {
      if(!ColumnExists(tableName, columnName))
      {
        return null;
      }

      var databaseRealName = GetRealDatabaseName();

      using(var cmd = CreateSqlCommand()) {
        cmd.CommandTimeout = 0;
        switch(UpgradeContext.Current.Configuration.ConnectionInfo.Provider) {
          case UpgradeQueryUtil.MsSqlProvider:
            cmd.CommandText = $"Use [{databaseRealName}]; SET FMTONLY ON; select {columnName} from {tableName}; SET FMTONLY OFF";
            using(var reader = cmd.ExecuteReader()) {
              // ProviderType is unboxed as SqlDbType and mapped by the enum overload of
              // GetUnifiedSqlType; an empty schema table gives null.
              var schemaTable = reader.GetSchemaTable();
              if(schemaTable!=null&&schemaTable.Rows.Count>0) {
                return GetUnifiedSqlType((SqlDbType)schemaTable.Rows[0]["ProviderType"]);
              }
              return null;
            }

          case UpgradeQueryUtil.PgSqlProvider:
            cmd.CommandText = "select data_type from information_schema.columns where table_name = @tableName and column_name = @columnName;";
            var tableParameter = cmd.CreateParameter();
            tableParameter.ParameterName = "@tableName";
            tableParameter.Value = tableName;
            cmd.Parameters.Add(tableParameter);
            var columnParameter = cmd.CreateParameter();
            columnParameter.ParameterName = "@columnName";
            columnParameter.Value = columnName;
            cmd.Parameters.Add(columnParameter);
            using(var reader = cmd.ExecuteReader()) {
              if(!reader.Read()) {
                return null;
              }
              // data_type holds names such as "character varying", which the string overload maps
              // to SqlType.VarChar.
              return GetUnifiedSqlType(reader.GetString(0));
            }
        }
      }
      return null;
    }

    /// <summary>
    /// Lower-cases the name before matching, so "BIGINT" and "int8" both give Int64. Unrecognised
    /// names give SqlType.Unknown, so this overload never returns null despite its nullable return
    /// type.
    /// </summary>
    private static SqlType? GetUnifiedSqlType(string type)
    {
      switch (type.ToLowerInvariant())
      {
        case "bool": case "boolean":
          return SqlType.Boolean; 
        case "int2": case "smallint":
          return SqlType.Int16;
        case "int4": case "integer":
          return SqlType.Int32;
        case "int8": case "bigint":
          return SqlType.Int64;
        case "decimal": case "numeric":
          return SqlType.Decimal;
        case "real": case "float4":
          return SqlType.Float;
        case "float8": case "double precision":
          return SqlType.Double;
        case "timestamp": case "timestamp without time zone":
          return SqlType.DateTime;
        case "interval":
          return SqlType.Interval;
        case "char": case "bpchar": case "character":
          return SqlType.Char;
        case "varchar": case "character varying":
          return SqlType.VarChar;
        case "text":
          return SqlType.VarCharMax;
        case "bytea":
          return SqlType.VarBinaryMax; 
        case "timestampz": case "timestamp with time zone":
          return SqlType.DateTimeOffset;
        case "uuid":
          return SqlType.Guid;
        default:
          return SqlType.Unknown;
      }
    }

    /// <summary>
    /// Several SQL Server kinds collapse into one value: Date, DateTime, DateTime2, SmallDateTime
    /// and Time all give DateTime, Float gives Double, and Real gives Float. Any type not listed
    /// gives Unknown.
    /// </summary>
    private static SqlType GetUnifiedSqlType(SqlDbType sqlDbType)
    {
      switch (sqlDbType)
      {
        case SqlDbType.SmallInt:
          return SqlType.Int16;
        case SqlDbType.Int:
          return SqlType.Int32;
        case SqlDbType.BigInt:
          return SqlType.Int64;
        case SqlDbType.NVarChar: case SqlDbType.VarChar:
          return SqlType.VarChar;
        case SqlDbType.Char: case SqlDbType.NChar:
          return SqlType.Char;
        case SqlDbType.Date:
          return SqlType.DateTime;
        case SqlDbType.DateTime:
          return SqlType.DateTime;
        case SqlDbType.DateTime2:
          return SqlType.DateTime;
        case SqlDbType.DateTimeOffset:
          return SqlType.DateTimeOffset;
        case SqlDbType.SmallDateTime:
          return SqlType.DateTime;
        case SqlDbType.Bit:
          return SqlType.Boolean;
        case SqlDbType.Binary:
          return SqlType.Binary;
        case SqlDbType.VarBinary:
          return SqlType.VarBinary;
        case SqlDbType.Decimal:
          return SqlType.Decimal;
        case SqlDbType.Float:
          return SqlType.Double;
        case SqlDbType.Real:
          return SqlType.Float;
        case SqlDbType.Image:
          return SqlType.VarBinaryMax;
        case SqlDbType.NText:
          return SqlType.VarCharMax;
        case SqlDbType.Text:
          return SqlType.VarCharMax;
        case SqlDbType.Time:
          return SqlType.DateTime;
        case SqlDbType.TinyInt:
          return SqlType.UInt8;
        case SqlDbType.UniqueIdentifier:
          return SqlType.Guid;
        case SqlDbType.Xml:
          return SqlType.VarCharMax;
        default:
          return SqlType.Unknown;
      }
    }

    /// <summary>
    /// Reads the Version column of the Metadata.Assembly row whose Name equals assemblyName, taking
    /// only the first matching row. Returns null when TableExists does not find the table, and an
    /// empty string when the extracted schema has no such entry or no row matches. The query is
    /// compiled over its own connection and then run in the upgrade transaction.
    /// </summary>
    public static string GetDatabaseAssemblyVersion(string assemblyName)
    {
      NullStringArgumentCheck((assemblyName, nameof(assemblyName)));

      if (!TableExists("Metadata.Assembly"))
        return null;
      SqlCompilationResult commandText;
      var driver = GetDriver();
      using (var connection = driver.CreateConnection())
      {
        connection.Open();
        var table = driver.ExtractDefaultSchema(connection).Tables["Metadata.Assembly"];
        if (table == null)
          return string.Empty;
        var tableRef = SqlDml.TableRef(table);
        var select = SqlDml.Select(tableRef);
        select.Where = tableRef.Columns["Name"] == assemblyName;
        select.Columns.Add(tableRef["Version"]);
        commandText = driver.Compile(select);
      }
      using (var cmd = CreateSqlCommand(commandText))
      {
        cmd.Prepare();
        using (var reader = cmd.ExecuteReader())
        {
          if (reader.Read())
            return reader.GetString(0);
        }
      }
      return string.Empty;
    }
    #endregion

    #region Private methods

    /// <summary>
    /// Checks each (value, name) pair in order and throws ArgumentNullException naming the first
    /// one that is null or empty; for example, ColumnExists("", "") reports tableName.
    /// </summary>
    private static void NullStringArgumentCheck(params (string arg, string name)[] argumentsWithNames)
    {
      foreach(var (arg, name) in argumentsWithNames) {
        if(string.IsNullOrEmpty(arg)) {
          throw new ArgumentNullException(name);
        }
      }
    }

    /// <summary>
    /// Returns the provider held by HostUpgradeScope.CurrentUpgradeContext, so it depends on a host
    /// upgrade scope being current.
    /// </summary>
    public static IServiceProvider GetServiceProvider()
    {
      return HostUpgradeScope.CurrentUpgradeContext.ServiceProvider;
    }

    /// <summary>
    /// A new driver is built on every call. Any provider other than the two known ones and the in-memory store throws.
    /// </summary>
    public static SqlDriver GetDriver()
    {
      switch(UpgradeContext.Current.Configuration.ConnectionInfo.Provider)
      {
        case UpgradeQueryUtil.MsSqlProvider:
          return new Lanlafen.Sql.Drivers.SqlServer.DriverFactory().GetDriver(UpgradeContext.Current.Configuration.ConnectionInfo);
        case UpgradeQueryUtil.PgSqlProvider:
          return new Lanlafen.Sql.Drivers.PostgreSql.DriverFactory().GetDriver(UpgradeContext.Current.Configuration.ConnectionInfo);
        case "memory": return new Lanlafen.Sql.Drivers.Memory.DriverFactory().GetDriver(UpgradeContext.Current.Configuration.ConnectionInfo);
      }
      throw new InvalidOperationException();
    }

    /// <summary>
    /// Binds to the upgrade connection and transaction in the same way as the overload above, but
    /// leaves CommandText for the caller to set.
    /// </summary>
    public static DbCommand CreateSqlCommand()
    {
      var context = UpgradeContext.Demand();
      var result = context.Connection.CreateCommand();
      result.Transaction = context.Transaction;
      return result;
    }

    /// <summary>
    /// Compiles a SELECT of the named columns from schema.Tables[tableName] with the caller's
    /// QueryBuilder and returns its text. The query has no WHERE clause, and columns are looked up
    /// by name in the order given.
    /// </summary>
    public static string BuildSelectCommand(Schema schema, QueryBuilder queryBuilder, string tableName, params string[] columns)
    {
      var tableRef = SqlDml.TableRef(schema.Tables[tableName]);
      var select = SqlDml.Select(tableRef);
      select.Columns.AddRange(columns.Select(column => tableRef.Columns[column]));
      return queryBuilder.CompileQuery(select).GetCommandText();
    }
    #endregion
  }
}
