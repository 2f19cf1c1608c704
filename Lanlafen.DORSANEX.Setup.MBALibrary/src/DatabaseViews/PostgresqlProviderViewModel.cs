using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using Npgsql;

namespace Lanlafen.DORSANEX.Setup.MBALibrary.DatabaseViews
{
  /// <summary>
  /// PostgreSQL settings of a service: server host and port, the service's login, and a new or an
  /// existing database. The service model keeps the server as "host:port".
  /// </summary>
  public class PostgresqlProviderViewModel : DatabaseProviderViewModelBase
  {
    private string host;
    private ushort port;
    private IEnumerable<string> databases;
    private ICommand refreshDatabasesCommand;
    private PostgresqlProviderView view;

    public PostgresqlProviderViewModel(string defaultDatabaseName, WizardViewModel wizard, IErrorMessageInfo errorInfo,
      IModelWithAccountWebPortDb model)
      : base(defaultDatabaseName, wizard, errorInfo, model)
    {
      // Only settings stored for PostgreSQL are taken over; others start from the local server.
      var isOwn = model.DatabaseProvider == DbProviderType.PostgreSQL && !string.IsNullOrEmpty(model.DatabaseInstance);
      host = isOwn ? model.DatabaseHost ?? model.DatabaseInstance.Split(':')[0] : "localhost";
      port = model.DatabasePort;
    }

    public override UserControl DatabaseProviderView => view ?? (view = new PostgresqlProviderView { DataContext = this });

    public string Host
    {
      get => host;
      set
      {
        if (host == value)
          return;
        host = value;
        ErrorInfo.ErrorMessage = string.Empty;
        OnPropertyChanged(nameof(Host));
      }
    }

    public ushort Port
    {
      get => port;
      set
      {
        if (port == value)
          return;
        port = value;
        ErrorInfo.ErrorMessage = string.Empty;
        OnPropertyChanged(nameof(Port));
      }
    }

    /// <summary>
    /// Databases on the server, for choosing an existing one; filled by the refresh command.
    /// </summary>
    public IEnumerable<string> Databases
    {
      get => databases;
      private set
      {
        databases = value;
        OnPropertyChanged(nameof(Databases));
      }
    }

    public ICommand RefreshDatabasesCommand => refreshDatabasesCommand ?? (refreshDatabasesCommand = new RelayCommand(async x =>
    {
      Wizard.LoaderVisible = true;
      try
      {
        Databases = await Task.Run(() => PostgreSqlInstanceService.GetDatabases(Host, UserName, Password, Port, Pooling, MinPoolSize, MaxPoolSize).ToArray());
      }
      catch (Exception ex)
      {
        Databases = Array.Empty<string>();
        ErrorInfo.ErrorMessage = Strings.Str_PostgreSqlInstanceIsNotConnected + Environment.NewLine + ex.Message;
      }
      finally
      {
        Wizard.LoaderVisible = false;
      }
    }));

    public override string GetDbInstance() => $"{Host}:{Port}";

    public override string GetConnectionString() => new NpgsqlConnectionStringBuilder
    {
      Host = Host,
      Port = Port,
      Database = DatabaseName,
      Username = UserName,
      Password = Password,
      Pooling = Pooling,
      MinPoolSize = MinPoolSize,
      MaxPoolSize = MaxPoolSize,
    }.ConnectionString;

    /// <summary>
    /// An existing database is opened as it is. A database still to be created is checked through
    /// the server's database list: the server must answer and the name must still be free.
    /// </summary>
    public override bool CheckConnection(out string message)
    {
      try
      {
        if (!IsNewDatabase)
          PostgreSqlInstanceService.CheckConnection(Host, Port, DatabaseName, UserName, Password, Pooling, MinPoolSize, MaxPoolSize);
        else if (PostgreSqlInstanceService.GetDatabases(Host, UserName, Password, Port, Pooling, MinPoolSize, MaxPoolSize)
                 .Any(x => string.Equals(x, DatabaseName, StringComparison.OrdinalIgnoreCase)))
        {
          message = Strings.Str_DB_already_exists;
          return false;
        }
        message = null;
        return true;
      }
      catch (Exception ex)
      {
        message = Strings.Str_PostgreSqlInstanceIsNotConnected + Environment.NewLine + ex.Message;
        return false;
      }
    }

    public override bool FillProviderData()
    {
      if (string.IsNullOrWhiteSpace(Host))
      {
        ErrorInfo.ErrorMessage = Strings.Str_SqlServerInstanceIsNotSpecified;
        return false;
      }
      if (!base.FillProviderData())
        return false;
      Model.DatabaseHost = Host;
      Model.DatabasePort = Port;
      Model.DatabaseAuthType = DbAuthType.ServerSide;
      return true;
    }
  }
}
