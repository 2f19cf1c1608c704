/*
 * Provisions SQL Server databases for setup: it discovers instances on the network, lists user
 * databases, creates a database, checks a connection, and prepares an existing database for an
 * application login. Instance discovery runs once under a lock, and its result, even an empty one
 * after a failure, is cached in a static field. The other methods build their own connection
 * strings, choosing integrated security or a user and password from DbAuthType. PrepareDatabase
 * works in two phases: on master it sets database options and resolves the login's SID, then
 * inside the target database it maps that SID to a user and grants db_owner.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Linq;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  public class SqlServerInstanceService
  {
    /// <summary>
    /// Guards the one-time scan so concurrent GetInstances calls neither scan twice nor read a
    /// half-filled cache.
    /// </summary>
    private static readonly object SyncRoot = new object();

    /// <summary>
    /// Allowed recovery modes; the mode is written into ALTER DATABASE text, where it cannot be a
    /// parameter.
    /// </summary>
    private static readonly string[] RecoveryModes = { "SIMPLE", "FULL", "BULK_LOGGED" };

    /// <summary>
    /// Scan cache; null means not scanned yet. Nothing here resets it, so instances appearing later
    /// are not seen by this process.
    /// </summary>
    private static string[] sqlServerInstances;

    private static SqlCommand GetDatabaseExistCommand(string database, SqlConnection connection)
    {
      var command = new SqlCommand("SELECT * FROM master.dbo.sysdatabases WHERE name = @name", connection);
      command.Parameters.AddWithValue("@name", database ?? string.Empty);
      return command;
    }

    /// <summary>
    /// Bracket-quotes a name and doubles any closing bracket, so a]b becomes [a]]b]; null gives [].
    /// </summary>
    private static string QuoteName(string name) =>
      "[" + name?.Replace("]", "]]") + "]";

    internal static IEnumerable<string> GetInstances()
    {
      lock (SyncRoot) {
        if (sqlServerInstances == null)
          ScanInstances();
        return sqlServerInstances;
      }
    }

    internal static IEnumerable<string> GetDatabases(string datasource, bool trustServerCertificate, DbAuthType authType, string userId, string password, bool pooling, int minPoolSize, int maxPoolSize)
    {
      var builder = new SqlConnectionStringBuilder {
        DataSource = datasource,
        TrustServerCertificate = trustServerCertificate,
        InitialCatalog = "master",
        ConnectTimeout = 5,
        Pooling = pooling,
        MinPoolSize = minPoolSize,
        MaxPoolSize = maxPoolSize
      };

      // Only ServerSide sends the user and password; any other value uses integrated security.
      if (authType == DbAuthType.ServerSide) {
        builder.UserID = userId;
        builder.Password = password;
      }
      else {
        builder.IntegratedSecurity = true;
      }

      var databasesList = new List<string>();

      using (var con = new SqlConnection(builder.ConnectionString)) {
        con.Open();
        // Ids 1 to 4 are the system databases master, tempdb, model and msdb, so only user
        // databases are listed; column 0 is the name.
        using (var cmd = new SqlCommand($"SELECT * FROM sys.databases d WHERE d.database_id > 4", con)) {
          using (var reader = cmd.ExecuteReader()) {
            while (reader.Read()) {
              databasesList.Add(reader.GetString(0));
            }
            reader.Close();
          }
        }
      }

      return databasesList;
    }

    internal static void CreateDatabase(string instanceName, string database, bool trustServerCertificate, DbAuthType authType, string userId, string password)
    {
      var createCommand = $"CREATE DATABASE {QuoteName(database)};";

      var builder = new SqlConnectionStringBuilder {
        DataSource = instanceName,
        InitialCatalog = "master",
        TrustServerCertificate = trustServerCertificate
      };
      // Here the test is reversed: only Integrated uses Windows security, and every other value
      // sends the user and password.
      if (authType == DbAuthType.Integrated) {
        builder.IntegratedSecurity = true;
      }
      else {
        builder.UserID = userId;
        builder.Password = password;
      }

      using (var con = new SqlConnection(builder.ConnectionString)) {
        con.Open();
        // Checking before and after CREATE raises Str_DB_already_exists for a name already present
        // and Str_FailedCreateDB when no database results.
        using (var cmd = GetDatabaseExistCommand(database, con)) {
          if ((cmd.ExecuteScalar() != null))
            throw new Exception(Strings.Str_DB_already_exists);
        }
        using (var cmd = new SqlCommand(createCommand, con)) {
          cmd.ExecuteNonQuery();
        }
        using (var cmd = GetDatabaseExistCommand(database, con)) {
          if ((cmd.ExecuteScalar() == null))
            throw new Exception(Strings.Str_FailedCreateDB);
        }
      }
    }

    internal static void CheckConnection(string instanceName, DbAuthType authType, bool trustServerCertificate, string userId, string password, bool pooling, int minPoolSize, int maxPoolSize)
    {
      // Opening and then disposing the connection is the whole check; any login or network failure
      // propagates.
      using (var connection = new SqlConnection(new SqlConnectionStringBuilder {
        DataSource = instanceName,
        InitialCatalog = "master",
        IntegratedSecurity = authType==DbAuthType.Integrated,
        TrustServerCertificate = trustServerCertificate,
        UserID = userId,
        Password = password,
        Pooling = pooling,
        MinPoolSize = minPoolSize,
        MaxPoolSize = maxPoolSize
      }.ConnectionString)) {
        connection.Open();
      }
    }

    internal static void PrepareDatabase(DbAuthType authType, bool trustServerCertificate, string userId, string password, string recoveryMode, bool setIsolationLevel, IModelWithAccountWebPortDb hostModel)
    {
      // Stays empty unless a server login is looked up; an empty SID then matches no database
      // principal.
      var identity = Array.Empty<byte>();

      var builder = new SqlConnectionStringBuilder {
        DataSource = hostModel.DatabaseInstance,
        InitialCatalog = "master",
        TrustServerCertificate = trustServerCertificate
      };
      if (authType == DbAuthType.Integrated) {
        builder.IntegratedSecurity = true;
      }
      else {
        builder.UserID = userId;
        builder.Password = password;
      }

      using (var connection = new SqlConnection(builder.ConnectionString)) {
        connection.Open();
        using (var command = GetDatabaseExistCommand(hostModel.DatabaseName, connection)) {
          if ((command.ExecuteScalar() == null))
            throw new Exception(string.Format(Strings.Str_DB_notFound, hostModel.DatabaseName));
        }
        // A null or empty mode leaves the recovery model alone; otherwise " full " becomes FULL,
        // and anything outside RecoveryModes throws before any change.
        if (!string.IsNullOrEmpty(recoveryMode)) {
          var mode = recoveryMode.Trim().ToUpperInvariant();
          if (!RecoveryModes.Contains(mode))
            throw new ArgumentException("Unsupported recovery mode.", nameof(recoveryMode));
          using (var command = new SqlCommand(
            $"ALTER DATABASE {QuoteName(hostModel.DatabaseName)} SET RECOVERY {mode}",
            connection)) {
            command.ExecuteNonQuery();
          }
        }
        // Turns on snapshot isolation and makes READ COMMITTED use row versioning, as two separate
        // ALTERs.
        if (setIsolationLevel) {
          using (
            var command = new SqlCommand(
              $"ALTER DATABASE {QuoteName(hostModel.DatabaseName)} SET ALLOW_SNAPSHOT_ISOLATION ON;", connection)) {
            command.ExecuteNonQuery();
          }
          using (var command = new SqlCommand(
            $"ALTER DATABASE {QuoteName(hostModel.DatabaseName)} SET READ_COMMITTED_SNAPSHOT ON;",
            connection)) {
            command.ExecuteNonQuery();
          }
        }
        // Server logins are created only for Windows accounts; SQL logins must already exist and
        // are only looked up.
        if (hostModel.DatabaseAuthType == DbAuthType.Integrated) {
          bool userExists;
          // Inside this branch the conditionals pick WINDOWS_LOGIN and UserNameFull; a null or
          // empty SID means no such login.
          using (var command = new SqlCommand(
            $"SELECT sid FROM master.sys.server_principals WHERE name = @name AND type_desc='{(hostModel.DatabaseAuthType==DbAuthType.Integrated ? "WINDOWS_LOGIN" : "SQL_LOGIN")}'", connection)) {
            command.Parameters.AddWithValue("@name",
              (hostModel.DatabaseAuthType==DbAuthType.Integrated ? hostModel.UserNameFull : hostModel.DatabaseAuthUserName) ?? string.Empty);
            identity = command.ExecuteScalar() as byte[];
            userExists = identity!=null && identity.Length!=0;
          }
          if (!userExists) {
            if (hostModel.DatabaseAuthType == DbAuthType.Integrated) {
              // A missing Windows login is created and its SID read back, so the database phase
              // uses the new login's identity.
              using (var command = new SqlCommand($"CREATE LOGIN {QuoteName(hostModel.UserNameFull)} FROM WINDOWS",
                connection)) {
                command.ExecuteNonQuery();
              }

              using (
                var command = new SqlCommand(
                  "SELECT sid FROM master.sys.server_principals WHERE name = @name AND type_desc='WINDOWS_LOGIN'",
                  connection)) {
                command.Parameters.AddWithValue("@name", hostModel.UserNameFull ?? string.Empty);
                identity = (byte[]) command.ExecuteScalar();
              }
            }
            else
              throw new Exception(string.Format(Strings.Str_User_Not_Found, hostModel.DatabaseAuthUserName));
          }
        }
        else {
          using (var command = new SqlCommand(
            "SELECT sid FROM master.sys.server_principals WHERE name = @name AND type_desc='SQL_LOGIN'", connection)) {
            command.Parameters.AddWithValue("@name", hostModel.DatabaseAuthUserName ?? string.Empty);
            // An unknown SQL login leaves identity empty, so the database phase finds no user and
            // runs CREATE USER for DatabaseAuthUserName.
            identity = command.ExecuteScalar() as byte[] ?? Array.Empty<byte>();
          }
        }
      }
      builder.InitialCatalog = hostModel.DatabaseName;
      using (var connection = new SqlConnection(builder.ConnectionString)) {
        connection.Open();
        // Default name, replaced below by any database user already mapped to the login's SID,
        // whose name may differ from the login's.
        var checkUserName = hostModel.DatabaseAuthType == DbAuthType.Integrated
          ? hostModel.UserNameFull
          : hostModel.DatabaseAuthUserName;
        bool dbUserNameExists;
        using (var command = new SqlCommand($"SELECT name FROM sys.database_principals WHERE sid= @sid",
          connection)) {
          command.Parameters.Add("sid", SqlDbType.VarBinary).Value = identity;
          var dbUserName = (string) command.ExecuteScalar();
          dbUserNameExists = !string.IsNullOrEmpty(dbUserName);
          // ReSharper disable once AssignNullToNotNullAttribute
          if (dbUserNameExists)
            checkUserName = dbUserName;
        }
        // One quoted name serves as both user and login name.
        if (!dbUserNameExists) {
          using (
            var command = new SqlCommand(string.Format("CREATE USER {0} FROM LOGIN {0}", QuoteName(checkUserName)),
              connection))
            command.ExecuteNonQuery();
        }
        // The database owner maps to dbo, which already has full rights, so only other users are
        // added to db_owner; case is ignored.
        if (checkUserName.ToLowerInvariant() != "dbo") {
          using (var command = new SqlCommand("exec sp_addrolemember 'db_owner', @member",
            connection)) {
            command.Parameters.AddWithValue("@member", checkUserName);
            command.ExecuteNonQuery();
          }
        }
      }
    }

    /// <summary>
    /// Stores each found instance as server\instance, or the bare server name when InstanceName is
    /// not a string, such as DBNull for a default instance: HOST\SQLEXPRESS or HOST. Any failure
    /// stores an empty array, cached like a real result.
    /// </summary>
    private static void ScanInstances()
    {
      try {
        var table = SqlDataSourceEnumerator.Instance.GetDataSources();
        sqlServerInstances = table.Rows.Cast<DataRow>().Select(row => {
          return row["InstanceName"] is string
            ? $"{row["ServerName"]}\\{row["InstanceName"]}"
            : row["ServerName"].ToString();
        }).ToArray();
      }
      catch {
        sqlServerInstances = Array.Empty<string>();
      }
    }
  }
}
