/*
 * Provisions PostgreSQL databases for setup: it lists databases, creates one owned by the given
 * role, checks that credentials can open a connection, and makes sure a role exists and owns a
 * chosen database. Each method builds its own connection string from its arguments and opens a
 * fresh connection, so calls share no state. Names that cannot be sent as parameters are spliced
 * into SQL text through QuoteIdentifier. Npgsql errors pass through, while missing or duplicate
 * databases raise exceptions carrying messages from Strings.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Npgsql;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  public class PostgreSqlInstanceService
  {
    /// <summary>
    /// Maintenance database used to connect before the target database is known or exists;
    /// GetDatabases also hides it from its result.
    /// </summary>
    private const string DefaultDb = "postgres";

    /// <summary>
    /// Matches non-template databases after lower-casing both sides, so "Sales" and "sales" count
    /// as the same; ExecuteScalar yields null when nothing matches.
    /// </summary>
    private static NpgsqlCommand GetDatabaseExistCommand(string databaseName, NpgsqlConnection connection)
    {
      var command = new NpgsqlCommand(
        "SELECT datname FROM pg_database WHERE datistemplate = false and lower(datname) = lower(@databaseName)", connection);
      command.Parameters.AddWithValue("databaseName", databaseName ?? string.Empty);
      return command;
    }

    /// <summary>
    /// Wraps a name in double quotes and doubles any embedded quote, so a"b becomes "a""b" with its
    /// case kept; null gives just the two quotes.
    /// </summary>
    private static string QuoteIdentifier(string name) =>
      "\"" + name?.Replace("\"", "\"\"") + "\"";

    internal static IEnumerable<string> GetDatabases(string host,
      string userId, string password, ushort port, bool pooling, int minPoolSize, int maxPoolSize)
    {
      var builder = new NpgsqlConnectionStringBuilder {
        Host = host,
        Port = port,
        Username = userId,
        Password = password,
        Database = DefaultDb,
        Pooling = pooling,
        MinPoolSize = minPoolSize,
        MaxPoolSize = maxPoolSize,
      };
      var dbList = new List<string>();

      using (var con = new NpgsqlConnection(builder.ConnectionString)) {
        con.Open();
        using (var cmd = new NpgsqlCommand($"SELECT datname FROM pg_database WHERE datistemplate = false", con)) {
          using (var reader = cmd.ExecuteReader()) {
            while (reader.Read()) {
              var dbName = reader.GetString(0);
              // Exact, case-sensitive comparison, so only the maintenance database itself is left
              // out.
              if (dbName != DefaultDb) {
                dbList.Add(dbName);
              }
            }
            reader.Close();
          }
        }
      }
      return dbList;
    }

    internal static void CreateDatabase(string host, string database, string userId, string password, ushort port)
    {
      var createCommand =
        "CREATE DATABASE " + QuoteIdentifier(database) + " WITH OWNER = " + QuoteIdentifier(userId);
      var builder = new NpgsqlConnectionStringBuilder {
        Host = host,
        Port = port,
        Username = userId,
        Password = password,
        Database = DefaultDb
      };

      using (var con = new NpgsqlConnection(builder.ConnectionString)) {
        con.Open();
        // The pre-check is case-insensitive, so a name differing from an existing database only in
        // case is rejected here.
        using (var cmd = GetDatabaseExistCommand(database, con)) {
          if ((cmd.ExecuteScalar() != null))
            throw new Exception(Strings.Str_DB_already_exists);
        }
        using (var cmd = new NpgsqlCommand(createCommand, con)) {
          try {
            cmd.ExecuteNonQuery();
          }
          catch (PostgresException e) {
            // SQLSTATE 23505 on the pg_database name index means the name appeared after the
            // pre-check passed; it gets the same message as the pre-check, and any other error is
            // rethrown unchanged.
            if (e.Message.Contains("23505:")
                && e.Message.Contains("pg_database_datname_index")) {
              throw new Exception(Strings.Str_DB_already_exists);
            }
            throw;
          }
        }
        // Re-reads the catalog so a CREATE that returned without error but left no database still
        // fails.
        using (var cmd = GetDatabaseExistCommand(database, con)) {
          if ((cmd.ExecuteScalar() == null))
            throw new Exception(Strings.Str_FailedCreateDB);
        }
      }
    }

    internal static void CheckConnection(string host, ushort port, string database, string userId, string password, bool pooling, int minPoolSize, int maxPoolSize)
    {
      var builder = new NpgsqlConnectionStringBuilder {
        Host = host,
        Port = port,
        Username = userId,
        Password = password,
        Database = database,
        Pooling = pooling,
        MinPoolSize = minPoolSize,
        MaxPoolSize = maxPoolSize
      };
      // Returning normally is the only success signal; an Open failure propagates after finally
      // disposes the connection.
      NpgsqlConnection connection = null;
      try {
        connection = new NpgsqlConnection(builder.ConnectionString);
        connection.Open();
      }
      finally {
        connection?.Dispose();
      }
    }

    internal static void PrepareDatabase(string userId, string password, IModelWithAccountWebPortDb hostModel)
    {
      var builder = new NpgsqlConnectionStringBuilder {
        Host = hostModel.DatabaseHost,
        Port = hostModel.DatabasePort,
        Username = userId,
        Password = password,
        Database = hostModel.DatabaseName
      };
      // This connects straight to DatabaseName, so a missing database already makes Open throw
      // before the existence query runs.
      using (var connection = new NpgsqlConnection(builder.ConnectionString)) {
        connection.Open();
        using (var command = GetDatabaseExistCommand(hostModel.DatabaseName, connection)) {
          if (command.ExecuteScalar() == null)
            throw new Exception(string.Format(Strings.Str_DB_notFound, hostModel.DatabaseName));
        }
        bool userExists;
        using (var command = new NpgsqlCommand(
          "SELECT rolname FROM pg_roles where rolname=@roleName", connection)) {
          command.Parameters.AddWithValue("roleName", hostModel.DatabaseAuthUserName ?? string.Empty);
          userExists = !string.IsNullOrWhiteSpace((string) command.ExecuteScalar());
        }
        if (!userExists) {
          // The role is created without a password or other attributes; only its existence and its
          // ownership below are ensured.
          using (var command = new NpgsqlCommand("CREATE USER " + QuoteIdentifier(hostModel.DatabaseAuthUserName), connection))
            command.ExecuteNonQuery();
        }
      }
      builder.Database = hostModel.DatabaseName;
      using (var connection = new NpgsqlConnection(builder.ConnectionString)) {
        connection.Open();
        var checkUserName = hostModel.DatabaseAuthUserName;
        string databaseOwner;
        using (var command = new NpgsqlCommand("SELECT pg_catalog.pg_get_userbyid(d.datdba) FROM pg_catalog.pg_database d WHERE d.datname = @databaseName ORDER BY 1", connection)) {
          command.Parameters.AddWithValue("databaseName", hostModel.DatabaseName ?? string.Empty);
          databaseOwner = (string) command.ExecuteScalar();
        }
        // Ownership changes only when the current owner differs, case-sensitively, from
        // DatabaseAuthUserName, so a repeated run leaves a correct owner alone.
        if (string.IsNullOrWhiteSpace(databaseOwner) || databaseOwner != checkUserName) {
          using (var command =
            new NpgsqlCommand(
              "ALTER DATABASE " + QuoteIdentifier(hostModel.DatabaseName) + " OWNER TO " + QuoteIdentifier(checkUserName),
              connection)) {
            command.ExecuteNonQuery();
          }
        }
      }
    }
  }
}
