using System;
using Lanlafen.DORSANEX.Setup.MBALibrary;
using Lanlafen.DORSANEX.Setup.MBALibrary.DatabaseViews;
using Npgsql;
using Xunit;

namespace SetupMBA.Tests;

/// <summary>
/// The PostgreSQL choice on a service page against a real server (see start-postgres.sh): the
/// provider view model checks the connection and fills the service model, and the database step
/// creates and prepares the database from that model.
/// </summary>
public class PostgresqlProviderTests
{
  private static readonly string Host = Environment.GetEnvironmentVariable("SETUPMBA_PG_HOST") ?? "127.0.0.1";
  private static readonly ushort Port = ushort.Parse(Environment.GetEnvironmentVariable("SETUPMBA_PG_PORT") ?? "55432");
  private static readonly string User = Environment.GetEnvironmentVariable("SETUPMBA_PG_USER") ?? "postgres";
  private static readonly string Password = Environment.GetEnvironmentVariable("SETUPMBA_PG_PASSWORD") ?? "postgres";

  private sealed class Page : IErrorMessageInfo
  {
    public string ErrorMessage { get; set; }
  }

  private static PostgresqlProviderViewModel CreateProvider(KpiModel model, Page page, string databaseName) =>
    new("DORSANEX.Kpi", null, page, model)
    {
      Host = Host,
      Port = Port,
      UserName = User,
      Password = Password,
      DatabaseName = databaseName,
      IsNewDatabase = true,
    };

  [Fact]
  public void NewDatabaseIsCheckedCreatedAndReachedThroughTheStoredConnectionString()
  {
    var model = new KpiModel(new TestEngine());
    var page = new Page();
    var databaseName = "SetupMbaTest_" + Guid.NewGuid().ToString("N");
    var provider = CreateProvider(model, page, databaseName);
    try
    {
      // As the service page applies it.
      model.DatabaseProvider = DbProviderType.PostgreSQL;
      Assert.True(provider.FillProviderData(), page.ErrorMessage);
      Assert.True(provider.CheckConnection(out var message), message);
      model.ConnectionString = provider.GetConnectionString();
      Assert.Equal($"{Host}:{Port}", model.DatabaseInstance);
      Assert.True(model.IsNewDatabase);

      // As the database step runs it for a new database.
      PostgreSqlInstanceService.CreateDatabase(model.DatabaseHost, model.DatabaseName, User, Password, model.DatabasePort);
      PostgreSqlInstanceService.PrepareDatabase(User, Password, model);

      using (var connection = new NpgsqlConnection(model.ConnectionString))
      {
        connection.Open();
        using var command = new NpgsqlCommand("SELECT current_database()", connection);
        Assert.Equal(databaseName, command.ExecuteScalar());
      }

      // The name is taken now, whatever its case: a new database of that name is refused.
      provider.DatabaseName = databaseName.ToUpperInvariant();
      Assert.False(provider.CheckConnection(out message));
      Assert.Equal(Strings.Str_DB_already_exists, message);
      var error = Assert.Throws<Exception>(() =>
        PostgreSqlInstanceService.CreateDatabase(Host, databaseName, User, Password, Port));
      Assert.Equal(Strings.Str_DB_already_exists, error.Message);

      // As an existing database it connects.
      provider.DatabaseName = databaseName;
      provider.IsNewDatabase = false;
      Assert.True(provider.CheckConnection(out message), message);
    }
    finally
    {
      NpgsqlConnection.ClearAllPools();
      using var connection = new NpgsqlConnection(new NpgsqlConnectionStringBuilder
        { Host = Host, Port = Port, Username = User, Password = Password, Database = "postgres" }.ConnectionString);
      connection.Open();
      using var drop = new NpgsqlCommand($"DROP DATABASE IF EXISTS \"{databaseName}\"", connection);
      drop.ExecuteNonQuery();
    }
  }

  [Fact]
  public void FailuresAreReportedToThePage()
  {
    var page = new Page();

    var wrongPassword = CreateProvider(new KpiModel(new TestEngine()), page, "SetupMbaTest_unused");
    wrongPassword.Password = "not the password";
    Assert.False(wrongPassword.CheckConnection(out var message));
    Assert.StartsWith(Strings.Str_PostgreSqlInstanceIsNotConnected, message);

    var missingDatabase = CreateProvider(new KpiModel(new TestEngine()), page, "SetupMbaTest_missing_" + Guid.NewGuid().ToString("N"));
    missingDatabase.IsNewDatabase = false;
    Assert.False(missingDatabase.CheckConnection(out message));
    Assert.StartsWith(Strings.Str_PostgreSqlInstanceIsNotConnected, message);

    var noHost = CreateProvider(new KpiModel(new TestEngine()), page, "SetupMbaTest_unused");
    noHost.Host = " ";
    Assert.False(noHost.FillProviderData());
    Assert.Equal(Strings.Str_SqlServerInstanceIsNotSpecified, page.ErrorMessage);

    var noDatabase = CreateProvider(new KpiModel(new TestEngine()), page, "SetupMbaTest_unused");
    noDatabase.DatabaseName = "";
    Assert.False(noDatabase.FillProviderData());
    Assert.Equal(Strings.Str_DatabaseNameIsNotSpecified, page.ErrorMessage);
  }
}
