using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;

namespace Lanlafen.DORSANEX.Setup.MBALibrary.DatabaseViews
{
  /// <summary>
  /// SQL Server settings of a service: the instance, Windows or SQL Server authentication of the
  /// service, and the database, which can be picked or created on the server.
  /// </summary>
  public class MsSqlServerProviderViewModel : DatabaseProviderViewModelBase
  {
    private string instanceName;
    private DbAuthType authType;
    private bool trustServerCertificate;
    private IEnumerable<string> instances;
    private ICommand changeAuthCommand;
    private ICommand chooseDatabaseCommand;
    private MsSqlServerProviderView view;

    public MsSqlServerProviderViewModel(string defaultDatabaseName, WizardViewModel wizard, IErrorMessageInfo errorInfo,
      IModelWithAccountWebPortDb model)
      : base(defaultDatabaseName, wizard, errorInfo, model)
    {
      var isOwn = model.DatabaseProvider == DbProviderType.SqlServer;
      instanceName = isOwn ? model.DatabaseInstance : string.Empty;
      authType = isOwn ? model.DatabaseAuthType : DbAuthType.Integrated;
      trustServerCertificate = model.TrustServerCertificate;
      // The network scan for instances takes a while, so the list fills in later.
      Task.Run(() =>
      {
        var found = WizardHelper.GetSqlServerInstances().ToArray();
        BootstrapApplication.Dispatcher.BeginInvoke(new Action(() => Instances = found));
      });
    }

    public override UserControl DatabaseProviderView => view ?? (view = new MsSqlServerProviderView { DataContext = this });

    public IEnumerable<string> Instances
    {
      get => instances;
      private set
      {
        instances = value;
        OnPropertyChanged(nameof(Instances));
      }
    }

    public string InstanceName
    {
      get => instanceName;
      set
      {
        if (instanceName == value)
          return;
        instanceName = value;
        ErrorInfo.ErrorMessage = string.Empty;
        OnPropertyChanged(nameof(InstanceName));
      }
    }

    /// <summary>
    /// How the service signs in to SQL Server: with its Windows account or with the login given.
    /// </summary>
    public DbAuthType AuthType
    {
      get => authType;
      set
      {
        if (authType == value)
          return;
        authType = value;
        ErrorInfo.ErrorMessage = string.Empty;
        OnPropertyChanged(nameof(AuthType));
      }
    }

    public bool TrustServerCertificate
    {
      get => trustServerCertificate;
      set
      {
        if (trustServerCertificate == value)
          return;
        trustServerCertificate = value;
        OnPropertyChanged(nameof(TrustServerCertificate));
      }
    }

    public ICommand ChangeAuthCommand => changeAuthCommand ?? (changeAuthCommand = new RelayCommand(x =>
    {
      var vm = new AuthSettingsViewModel(new AuthSettingsWindow { Owner = Wizard.model.View })
      {
        AuthType = AuthType,
        Login = UserName,
        Password = Password,
        TrustServerCertificate = TrustServerCertificate,
      };
      if (vm.View.ShowDialog() != true)
        return;
      AuthType = vm.AuthType;
      UserName = vm.Login;
      Password = vm.Password;
      TrustServerCertificate = vm.TrustServerCertificate;
    }));

    /// <summary>
    /// Lists the databases of the instance in a dialog, which can also create one; the database
    /// chosen or created there exists afterwards.
    /// </summary>
    public ICommand ChooseDatabaseCommand => chooseDatabaseCommand ?? (chooseDatabaseCommand = new RelayCommand(x =>
    {
      var vm = new ChooseDatabaseViewModel(InstanceName)
      {
        TrustServerCertificate = TrustServerCertificate,
        AuthType = AuthType,
        Pooling = Pooling,
        MinPoolSize = MinPoolSize,
        MaxPoolSize = MaxPoolSize,
        userName = UserName,
        userPassword = Password,
      };
      if (new ChooseDatabaseWindow(vm) { Owner = Wizard.model.View }.ShowDialog() != true)
        return;
      DatabaseName = vm.Database;
      IsNewDatabase = false;
    }, x => !string.IsNullOrWhiteSpace(InstanceName)));

    public override string GetDbInstance() => InstanceName;

    public override string GetConnectionString()
    {
      var builder = new SqlConnectionStringBuilder
      {
        DataSource = InstanceName,
        InitialCatalog = DatabaseName,
        IntegratedSecurity = AuthType == DbAuthType.Integrated,
        TrustServerCertificate = TrustServerCertificate,
        MultipleActiveResultSets = true,
        Pooling = Pooling,
        MinPoolSize = MinPoolSize,
        MaxPoolSize = MaxPoolSize,
      };
      if (AuthType == DbAuthType.ServerSide)
      {
        builder.UserID = UserName;
        builder.Password = Password;
      }
      return builder.ConnectionString;
    }

    public override bool CheckConnection(out string message)
    {
      try
      {
        SqlServerInstanceService.CheckConnection(InstanceName, AuthType, TrustServerCertificate, UserName, Password, Pooling,
          MinPoolSize, MaxPoolSize);
        message = null;
        return true;
      }
      catch (Exception ex)
      {
        message = Strings.Str_CanNotConnectToDatabase + Environment.NewLine + ex.Message;
        return false;
      }
    }

    public override bool FillProviderData()
    {
      if (string.IsNullOrWhiteSpace(InstanceName))
      {
        ErrorInfo.ErrorMessage = Strings.Str_SqlServerInstanceIsNotSpecified;
        return false;
      }
      if (!base.FillProviderData())
        return false;
      Model.DatabaseAuthType = AuthType;
      Model.TrustServerCertificate = TrustServerCertificate;
      return true;
    }
  }
}
