/*
 * Resolves an SQL driver for a connection and, for SQL Server or PostgreSQL only, updates rows of
 * the default schema's ExtraField table whose State has bit 8 set so that State becomes 4.
 * GetDriver picks a driver through GetDriverFactory, and BuildConnection creates a connection from
 * it. The update is built as a DML tree, compiled by the driver and run as a prepared command. Any
 * failure along the way, including an unsupported provider, ends in false rather than an
 * exception.
 */
using System.Data.Common;
using Lanlafen.Orm;
using Lanlafen.Sql;
using Lanlafen.Sql.Model;
using Lanlafen.Sql.Dml;
using Lanlafen.Sql.Drivers.PostgreSql;
using Lanlafen.Sql.Drivers.SqlServer;

namespace Lanlafen.Aldelin.Host.Base;

public static class ExtraFieldsSqlHelper
{
   /// <summary>
   /// Accepts only drivers whose type sits in a namespace containing PostgreSql or SqlServer; any
   /// other driver throws InvalidOperationException.
   /// </summary>
   private static SqlConnection BuildConnection(SqlDriver driver)
   {
      var driverTypeNamespace = driver.GetType().Namespace;

      if (driverTypeNamespace.Contains("PostgreSql")
         || driverTypeNamespace.Contains("SqlServer"))
      {
         return driver.CreateConnection();
      }

      throw new InvalidOperationException();
   }

   private static SqlDriver GetDriver(ConnectionInfo connectionInfo)
   {
      var sqlDriverFactory = GetDriverFactory(connectionInfo);

      if (connectionInfo.Provider == WellKnown.Provider.SqlServer
         || connectionInfo.Provider == WellKnown.Provider.PostgreSql)
      {
         return sqlDriverFactory.GetDriver(connectionInfo);
      }

      throw new InvalidOperationException();
   }

   private static SqlDriverFactory GetDriverFactory(ConnectionInfo connectionInfo)
   {
      switch(connectionInfo.Provider)
      {
         case WellKnown.Provider.SqlServer:
            return new Lanlafen.Sql.Drivers.SqlServer.DriverFactory();
         case WellKnown.Provider.PostgreSql:
            return new Lanlafen.Sql.Drivers.PostgreSql.DriverFactory();
      }

      throw new InvalidOperationException();
   }

   public const string ExtraFieldPrefix = "AF_";
   private const string TableName = "ExtraField";

   public static bool TryMarkAwaitingExtraFieldsAsSuspisious(ConnectionInfo connectionInfo)
   {
      try
      {
         var driver = GetDriver(connectionInfo);

         using(var connection = BuildConnection(driver))
         {
            connection.Open();

            var schema = driver.ExtractDefaultSchema(connection);
            var table = schema.Tables[TableName];

            if (table != null)
            {
               var tableRef = SqlDml.TableRef(table);
               var update = SqlDml.Update(tableRef);
               // Matches rows with bit 8 set in State whatever the other bits are. State 12 gives
               // 12 & 8 = 8, so it is rewritten to 4, while State 4 gives 0 and is left alone.
               update.Where = (SqlDml.BitAnd(tableRef.Columns["State"], 8) != 0);
               update.Values[tableRef["State"]] = 4;

               var translated = driver.Compile(update);

               using(DbCommand command = connection.CreateCommand(translated.GetCommandText()))
               {
                  command.Prepare();
                  // True only if at least one row changed. Zero rows gives false, the same as a
                  // missing table or an exception.
                  return command.ExecuteNonQuery() > 0;
               }
            }
            else
               return false;
         }
      }
      catch
      {
         return false;
      }
   }
}
