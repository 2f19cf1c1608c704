using System.Windows.Controls;
using System.Windows.Input;

namespace Lanlafen.DORSANEX.Setup.MBALibrary.DatabaseViews
{
  /// <summary>
  /// Connection settings of one database provider on a service page. The page shows
  /// <see cref="DatabaseProviderView"/>; on Apply it has the entries checked and written to the
  /// service model, tries the connection and stores the connection string. Messages for the user go
  /// to the page's error text.
  /// </summary>
  public abstract class DatabaseProviderViewModelBase : PropertyNotifyBase
  {
    private string databaseName;
    private bool isNewDatabase;
    private string userName;
    private string password;
    private bool pooling;
    private int minPoolSize;
    private int maxPoolSize;
    private ICommand changePoolingCommand;

    protected readonly WizardViewModel Wizard;
    protected readonly IErrorMessageInfo ErrorInfo;
    protected readonly IModelWithAccountWebPortDb Model;

    /// <summary>
    /// Starts from the values stored in the service model; a model without a database name gets the
    /// page's default name.
    /// </summary>
    protected DatabaseProviderViewModelBase(string defaultDatabaseName, WizardViewModel wizard, IErrorMessageInfo errorInfo,
      IModelWithAccountWebPortDb model)
    {
      Wizard = wizard;
      ErrorInfo = errorInfo;
      Model = model;
      databaseName = string.IsNullOrEmpty(model.DatabaseName) ? defaultDatabaseName : model.DatabaseName;
      isNewDatabase = model.IsNewDatabase;
      userName = model.DatabaseAuthUserName;
      password = model.DatabaseAuthUserPassword;
      pooling = model.DatabasePooling;
      minPoolSize = model.DatabaseMinPoolSize;
      maxPoolSize = model.DatabaseMaxPoolSize;
    }

    public abstract UserControl DatabaseProviderView { get; }

    public string DatabaseName
    {
      get => databaseName;
      set
      {
        if (databaseName == value)
          return;
        databaseName = value;
        ErrorInfo.ErrorMessage = string.Empty;
        OnPropertyChanged(nameof(DatabaseName));
      }
    }

    /// <summary>
    /// True when the database is to be created by the installer, false for an existing one.
    /// </summary>
    public bool IsNewDatabase
    {
      get => isNewDatabase;
      set
      {
        if (isNewDatabase == value)
          return;
        isNewDatabase = value;
        ErrorInfo.ErrorMessage = string.Empty;
        OnPropertyChanged(nameof(IsNewDatabase));
      }
    }

    /// <summary>
    /// Login of the service to the database server (server-side authentication).
    /// </summary>
    public string UserName
    {
      get => userName;
      set
      {
        if (userName == value)
          return;
        userName = value;
        ErrorInfo.ErrorMessage = string.Empty;
        OnPropertyChanged(nameof(UserName));
      }
    }

    public string Password
    {
      get => password;
      set
      {
        if (password == value)
          return;
        password = value;
        ErrorInfo.ErrorMessage = string.Empty;
        OnPropertyChanged(nameof(Password));
      }
    }

    public bool Pooling
    {
      get => pooling;
      set
      {
        if (pooling == value)
          return;
        pooling = value;
        OnPropertyChanged(nameof(Pooling));
      }
    }

    public int MinPoolSize
    {
      get => minPoolSize;
      set
      {
        if (minPoolSize == value)
          return;
        minPoolSize = value;
        OnPropertyChanged(nameof(MinPoolSize));
      }
    }

    public int MaxPoolSize
    {
      get => maxPoolSize;
      set
      {
        if (maxPoolSize == value)
          return;
        maxPoolSize = value;
        OnPropertyChanged(nameof(MaxPoolSize));
      }
    }

    /// <summary>
    /// Opens the pooling dialog with the current values and takes them back on OK.
    /// </summary>
    public ICommand ChangePoolingCommand => changePoolingCommand ?? (changePoolingCommand = new RelayCommand(x =>
    {
      var vm = new PoolingSettingsViewModel(new PoolingSettingsWindow { Owner = Wizard.model.View })
      {
        Pooling = Pooling,
        MinPoolSize = MinPoolSize,
        MaxPoolSize = MaxPoolSize,
      };
      if (vm.View.ShowDialog() != true)
        return;
      Pooling = vm.Pooling;
      MinPoolSize = vm.MinPoolSize;
      MaxPoolSize = vm.MaxPoolSize;
    }));

    /// <summary>
    /// The server (instance) the database lives on, as stored in the service model.
    /// </summary>
    public abstract string GetDbInstance();

    public abstract string GetConnectionString();

    /// <summary>
    /// Tries to reach the server with the current settings; on failure returns false with the
    /// reason in <paramref name="message"/>.
    /// </summary>
    public abstract bool CheckConnection(out string message);

    /// <summary>
    /// Checks the entries and writes them to the service model. A missing entry is reported on the
    /// page and false is returned.
    /// </summary>
    public virtual bool FillProviderData()
    {
      if (string.IsNullOrWhiteSpace(DatabaseName))
      {
        ErrorInfo.ErrorMessage = Strings.Str_DatabaseNameIsNotSpecified;
        return false;
      }
      Model.DatabaseInstance = GetDbInstance();
      Model.DatabaseName = DatabaseName;
      Model.IsNewDatabase = IsNewDatabase;
      Model.DatabaseAuthUserName = UserName;
      Model.DatabaseAuthUserPassword = Password;
      Model.DatabasePooling = Pooling;
      Model.DatabaseMinPoolSize = MinPoolSize;
      Model.DatabaseMaxPoolSize = MaxPoolSize;
      return true;
    }
  }
}
