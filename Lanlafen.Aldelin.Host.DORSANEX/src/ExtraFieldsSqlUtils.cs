/*
 * Reads and changes the ExtraField table, and its ExtraFieldLocalization rows, with SQL built
 * through the Lanlafen.Sql DML builder instead of through domain entities. Each public method
 * resolves a driver from the connection's provider, opens its own connection, and extracts the
 * default schema. If the table is missing from that schema, the method returns an empty list or
 * does nothing. Readers filter rows on bit flags in the State column and add the prefix "AF_" to
 * each stored name. Writers turn owner names into integer owner-type codes, which are compared and
 * stored as string literals.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Upgrade;
using Lanlafen.Sql;
using Lanlafen.Sql.Compiler;
using Lanlafen.Sql.Dml;
using Lanlafen.Sql.Model;
using Schema = Lanlafen.Sql.Model.Schema;

namespace Lanlafen.Aldelin.Host.DORSANEX;

#pragma warning disable EF1001

public static class ExtraFieldsSqlUtils
{
    /// <summary>
    /// Looked up in the extracted default schema on every call, so the table's presence is checked
    /// at run time and not assumed.
    /// </summary>
    private const string TableName = "ExtraField";
    #region private methods
    /// <summary>
    /// Accepts only drivers whose type namespace contains "PostgreSql" or "SqlServer"; any other
    /// driver throws InvalidOperationException.
    /// </summary>
    private static SqlConnection BuildConnection(SqlDriver driver) {
        if (driver.GetType().Namespace.Contains("PostgreSql") || driver.GetType().Namespace.Contains("SqlServer")) {
            return driver.CreateConnection();
        }
        throw new InvalidOperationException();
    }
    /// <summary>
    /// Provider matching is exact and case-sensitive. An unknown provider already throws inside
    /// GetDriverFactory, before the second check is reached.
    /// </summary>
    private static SqlDriver GetDriver(ConnectionInfo connectionInfo)
    {
        var driverFactory = GetDriverFactory(connectionInfo);
        if (connectionInfo.Provider == "sqlserver" || connectionInfo.Provider == "postgresql") {
            return driverFactory.GetDriver(connectionInfo);
        }
        throw new InvalidOperationException();
    }

    /// <summary>
    /// Maps the provider string to the matching Lanlafen.Sql driver factory.
    /// </summary>
    private static SqlDriverFactory GetDriverFactory(ConnectionInfo connectionInfo) {
        switch (connectionInfo.Provider) {
            case "sqlserver":
                return new Lanlafen.Sql.Drivers.SqlServer.DriverFactory();
            case "postgresql":
                return new Lanlafen.Sql.Drivers.PostgreSql.DriverFactory();
            default:
                throw new InvalidOperationException();
        }
    }
    #endregion
    
    /// <summary>
    /// Returns (AF_-prefixed name, field type, owner type) for each field that is flagged Deleted
    /// or Disabled but not Required.
    /// </summary>
    public static List<(string, ExtraFieldType, ExtraFieldOwnerType)> GetExtraFieldsForDomain(ConnectionInfo connectionInfo) {
        var result = new List<(string, ExtraFieldType, ExtraFieldOwnerType)>();
        var context = UpgradeContext.Current ;
        // A null context is not Recreate, so the query still runs; during a Recreate upgrade the
        // database is not touched.
        if (context?.UpgradeMode == DomainUpgradeMode.Recreate) {
            return result;
        }
        var sqlDriver = GetDriver(connectionInfo);
        using var connection = BuildConnection(sqlDriver);
        connection.Open();
        // When the table is absent, the method skips the query and returns the empty list.
        var table = sqlDriver.ExtractDefaultSchema(connection).Tables[TableName];
        if (table != null) {
            var tableRef = SqlDml.TableRef(table);
            var ownerTypeColumn = tableRef.Columns["OwnerType"];
            var typeColumn = tableRef.Columns["Type"];
            var select = SqlDml.Select(tableRef);
            // The condition is (State & Deleted != 0 OR State & Disabled != 0) AND State &
            // Required == 0. For example, a row flagged Disabled alone is returned, while a row
            // flagged Deleted and Required is not.
            select.Where = SqlDml.And(SqlDml.Or(SqlDml.BitAnd(tableRef.Columns["State"], (int)ExtraFieldState.Deleted) != 0, SqlDml.BitAnd(tableRef.Columns["State"], (int)ExtraFieldState.Disabled) != 0), SqlDml.BitAnd(tableRef.Columns["State"], (int)ExtraFieldState.Required) == 0);
            select.Columns.AddRange([tableRef.Columns["Name"], typeColumn, ownerTypeColumn]);
            var command = sqlDriver.Compile(select);
            // The transaction is opened on the connection and then read back from
            // ActiveTransaction, so the using statement disposes it. It commits only after the
            // reader and command are disposed.
            connection.BeginTransaction(IsolationLevel.ReadUncommitted);
            using var dbTransaction = connection.ActiveTransaction;
            using (var dbCommand = connection.CreateCommand(command.GetCommandText())) {
                dbCommand.Prepare();
                using (var reader = dbCommand.ExecuteReader()) {
                    while (reader.Read()) {
                        var name = reader.GetString(0);
                        // Ordinals 0 to 2 follow the column order added above; the integers are
                        // cast straight to the enums without range checks.
                        var type = (ExtraFieldType)reader.GetInt32(1);
                        var extraFieldOwnerType = (ExtraFieldOwnerType)reader.GetInt32(2);
                        result.Add(("AF_" + name , type, extraFieldOwnerType));
                    }
                }
            }
            dbTransaction.Commit();
        }
        return result;
        
    }
    
    /// <summary>
    /// Same State filter as the overload above, narrowed to one owner, returning only the
    /// AF_-prefixed names. It uses the default isolation level instead of ReadUncommitted.
    /// </summary>
    public static List<string> GetExtraFieldsForDomain(string ownerType, ConnectionInfo connectionInfo) {
        var result = new List<string>();
        var context = UpgradeContext.Current ;
        if (context?.UpgradeMode == DomainUpgradeMode.Recreate) {
            return result;
        }
        var sqlDriver = GetDriver(connectionInfo);
        using var connection = BuildConnection(sqlDriver);
        connection.Open();
        var table = sqlDriver.ExtractDefaultSchema(connection).Tables[TableName];
        if (table != null) {
            var tableRef = SqlDml.TableRef(table);
            // The owner name becomes its enum code and then a string, so if the name maps to 3,
            // the filter compares OwnerType with the literal "3".
            var storedOwnerType = ((int)ExtraFieldOwnerTypeExtensions.GetOwnerType(ownerType)).ToString();
            var ownerTypeFilter = ((SqlExpression)(tableRef)["OwnerType"]) == storedOwnerType;
            var select = SqlDml.Select(tableRef);
            select.Where = SqlDml.And(
                SqlDml.And(SqlDml.Or(SqlDml.BitAnd(tableRef.Columns["State"], (int)ExtraFieldState.Deleted) != 0, SqlDml.BitAnd(tableRef.Columns["State"], (int)ExtraFieldState.Disabled) != 0), SqlDml.BitAnd(tableRef.Columns["State"], (int)ExtraFieldState.Required) == 0), ownerTypeFilter);
            select.Columns.AddRange([tableRef.Columns["Name"]]);
            var command = sqlDriver.Compile(select);
            connection.BeginTransaction();
            using var dbTransaction = connection.ActiveTransaction;
            using (var dbCommand = connection.CreateCommand(command.GetCommandText())) {
                dbCommand.Prepare();
                using (var reader = dbCommand.ExecuteReader()) {
                    while (reader.Read()) {
                        result.Add("AF_" + reader.GetString(0));
                    }
                }
            }
            dbTransaction.Commit();
        }
        return result;
        
    }
    /// <summary>
    /// Selects rows whose State has bit 32 set. For each row it converts the stored owner code back
    /// to an owner name with GetOwnerName.
    /// </summary>
    public static List<(string ownerType, string fieldName)> GetAwaitingForDeletionExtraFields(ConnectionInfo connectionInfo) {
        var result = new List<(string ownerType, string fieldName)>();
        var sqlDriver = GetDriver(connectionInfo);
        using var connection = BuildConnection(sqlDriver);
        connection.Open();
        var table = sqlDriver.ExtractDefaultSchema(connection).Tables[TableName];
        if (table != null) {
            var tableRef = SqlDml.TableRef(table);
            var ownerTypeColumn = tableRef.Columns["OwnerType"];
            var select = SqlDml.Select(tableRef);
            select.Where = SqlDml.BitAnd(tableRef.Columns["State"], 32) != 0;
            select.Columns.AddRange([tableRef.Columns["Name"], ownerTypeColumn]);
            var command = sqlDriver.Compile(select);
            connection.BeginTransaction();
            using var dbTransaction = connection.ActiveTransaction;
            using (var dbCommand = connection.CreateCommand(command.GetCommandText())) {
                dbCommand.Prepare();
                using (var reader = dbCommand.ExecuteReader()) {
                    while (reader.Read()){
                        var name = reader.GetString(0);
                        var val = reader.GetInt32(1);
                        // The integer is cast to the enum before conversion, so a code with no
                        // matching name is passed through unchanged to GetOwnerName.
                        var ownerName = ExtraFieldOwnerTypeExtensions.GetOwnerName((ExtraFieldOwnerType)val);
                        result.Add(("AF_" + name, ownerName));
                    }
                }
            }
            dbTransaction.Commit();
        }
        return result;
    }
    /// <summary>
    /// Moves every row stored under the old owner's code to the new owner's code. The update runs
    /// as a single statement on the connection, without an explicit transaction.
    /// </summary>
    public static void RenameExtraFieldsOwners(string shortOldName, string newName, ConnectionInfo connectionInfo) {
        ((int)ExtraFieldOwnerTypeExtensions.GetOwnerType(shortOldName)).ToString();
        var newValue = ((int)ExtraFieldOwnerTypeExtensions.GetOwnerType(newName)).ToString();
        var sqlDriver = GetDriver(connectionInfo);
        using var connection = BuildConnection(sqlDriver);
        connection.Open();
        var table = sqlDriver.ExtractDefaultSchema(connection).Tables[TableName];
        if (table != null) {
            var tableRef = SqlDml.TableRef(table);
            var oldVal = ((int)ExtraFieldOwnerTypeExtensions.GetOwnerType(shortOldName)).ToString();
            var ownerTypeFilter = ((SqlExpression)(tableRef)["OwnerType"]) == oldVal;

            var update = SqlDml.Update(tableRef);
            update.Where = ownerTypeFilter;
            // The new code is assigned as a string, matching how the filters compare OwnerType.
            update.Values[tableRef["OwnerType"]] = newValue;
            var command = sqlDriver.Compile(update);
            using var dbCommand = connection.CreateCommand(command.GetCommandText());
            dbCommand.Prepare();
            dbCommand.ExecuteNonQuery();
        }
    }
    /// <summary>
    /// Deletes all extra fields of one owner together with their localization rows. It needs both
    /// tables to exist; if either is missing, nothing is deleted.
    /// </summary>
    public static void RemoveExtraFieldsForOwner(string ownerName, ConnectionInfo connectionInfo) {
        var sqlDriver = GetDriver(connectionInfo);
        using var connection = BuildConnection(sqlDriver);
        connection.Open();
        var schema = sqlDriver.ExtractDefaultSchema(connection);
        var table = schema.Tables[TableName];
        var localizationTable = schema.Tables["ExtraFieldLocalization"];
        if (table != null && localizationTable != null) {
            var tableRef = SqlDml.TableRef(table);
            var localizationTableRef = SqlDml.TableRef(localizationTable);
            var storedOwnerType = ((int)ExtraFieldOwnerTypeExtensions.GetOwnerType(ownerName)).ToString();
            // One filter object is shared by the Id subquery and by the final delete, so both
            // target the same owner code.
            var ownerTypeFilter = ((SqlExpression)(tableRef)["OwnerType"]) == storedOwnerType;
            var select = SqlDml.Select(tableRef);
            select.Where = ownerTypeFilter;
            select.Columns.Add(tableRef["Id"]);
            var localizationDelete = SqlDml.Delete(localizationTableRef);
            // Localization rows are matched through their Target.Id against the Ids of the owner's
            // extra fields, selected by a subquery.
            localizationDelete.Where = SqlDml.In(localizationTableRef["Target.Id"], select);
            var extraFieldDelete = SqlDml.Delete(tableRef);
            extraFieldDelete.Where = ownerTypeFilter;
            // The localization delete must run first. If the ExtraField rows were removed first,
            // the subquery would find no Ids and the localization rows would remain.
            var command = sqlDriver.Compile(localizationDelete);
            using var dbCommand1 = connection.CreateCommand(command.GetCommandText());
            dbCommand1.Prepare();
            dbCommand1.ExecuteNonQuery();
            
            command = sqlDriver.Compile(extraFieldDelete);
            using var dbCommand2 = connection.CreateCommand(command.GetCommandText());
            dbCommand2.Prepare();
            dbCommand2.ExecuteNonQuery();
        }
    }
}
#pragma warning restore EF1001
