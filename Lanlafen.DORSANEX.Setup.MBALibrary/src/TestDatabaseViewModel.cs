/*
 * A wizard step that creates a database (when the model asks for a new one) and prepares it for
 * one component model. It keeps its own copy of the connection credentials, taken from the model
 * on first activation and editable through a modal dialog. On a step that is not skipped, Apply
 * starts a background task and returns false, so the wizard stays on this step. If preparation
 * succeeds, the task marks the model as configured and moves the wizard on through
 * Wizard.Next(this). If the step is skipped or already configured, Apply uses the base result, and
 * a skip needs the user's confirmation first.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Npgsql;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  public class TestDatabaseViewModel : WizardViewModelBase
  {
    /// <summary>
    /// The component whose database this step handles. It supplies the provider, instance, host,
    /// port and name, and it receives IsDatabaseAlreadyConfigured on success.
    /// </summary>
    private readonly IModelWithAccountWebPortDb wizardModel;
    private RecoveryModel recoveryModel = RecoveryModel.Simple;
    private bool setRecoveryMode = true;
    private bool setIsolationLevel = true;
    private string errorMessage;
    /// <summary>
    /// These credentials, together with authType and trustServerCertificate, are what
    /// CreateDatabase and PrepareDatabase receive. ChangeAuth updates them, and nothing in this
    /// class writes them back to wizardModel.
    /// </summary>
    private string userName;
    private string userPassword;
    private DbAuthType authType;
    /// <summary>
    /// The constructor always replaces this initial value with the target model's ShortName.
    /// </summary>
    private readonly string shortTitleAddition = Strings.Str_SetupDatabase;
    /// <summary>
    /// Makes OnActivated copy the credentials only once, so coming back to this step with Back
    /// keeps the values chosen in the auth dialog.
    /// </summary>
    private bool activated;
    private bool trustServerCertificate;
    private ICommand changeAuthCommand;
    private ICommand testCommand;
    private bool skipConfigure;

    public TestDatabaseViewModel(WizardViewModel wizard, IModelWithAccountWebPortDb targetModel)
      : base(wizard)
    {
      wizardModel = targetModel;
      shortTitleAddition = targetModel.ShortName;
    }

    public override string StepTitle => $"{shortTitleAddition} {Strings.Str_Database}";

    public override string ShortTitle => $"{shortTitleAddition}{Strings.Str_SetupDatabase}";
    public override string StepDescription => Strings.Str_SetupDatabaseDescription;
    public override string NextTitle => !SkipConfigure ? Strings.Str_Configure : Strings.Str_Skip;
    public override bool IsDisabled => !wizardModel.IsConfigurable;

    /// <summary>
    /// NextTitle and SetRecoveryMode are both derived from this flag, so the setter raises change
    /// notifications for them as well.
    /// </summary>
    public bool SkipConfigure
    {
      get => skipConfigure;
      set
      {
        skipConfigure = value;
        OnPropertyChanged(nameof(SkipConfigure));
        OnPropertyChanged(nameof(NextTitle));
        OnPropertyChanged(nameof(SetRecoveryMode));
      }
    }

    /// <summary>
    /// Yields a heading row followed by four summary rows. The instance label depends on the
    /// provider. The auth row reads from wizardModel, not from this step's local credentials. For
    /// example, integrated auth shows Str_IntegratedAuth followed by UserNameFull in parentheses,
    /// while PostgreSQL with login auth shows Str_PostgreSqlAuth followed by DatabaseAuthUserName.
    /// </summary>
    public IEnumerable<InstallationParameter> InstallationParameters
    {
      get
      {
        yield return new InstallationParameter(0, Strings.Str_DatabaseSettings);
        yield return new InstallationParameter(1, Strings.Str_Provider, wizardModel.DatabaseProvider);
        yield return new InstallationParameter(1,
          wizardModel.DatabaseProvider != DbProviderType.PostgreSQL
            ? Strings.Str_SqlServer_Instance_Text
            : Strings.Str_PostgreSql_Instance_Text, wizardModel.DatabaseInstance);
        yield return new InstallationParameter(1, Strings.Str_Database, wizardModel.DatabaseName);
        yield return new InstallationParameter(1, Strings.Str_Auth,
          (wizardModel.DatabaseAuthType == DbAuthType.Integrated
            ? Strings.Str_IntegratedAuth
            : wizardModel.DatabaseProvider == DbProviderType.PostgreSQL
              ? Strings.Str_PostgreSqlAuth
              : Strings.Str_SqlServerAuth) + " (" +
          (wizardModel.DatabaseAuthType == DbAuthType.Integrated ? wizardModel.UserNameFull : wizardModel.DatabaseAuthUserName) + ")");
      }
    }

    public string ErrorMessage
    {
      get => errorMessage;
      set
      {
        if (errorMessage == value)
          return;
        errorMessage = value;
        OnPropertyChanged(nameof(ErrorMessage));
      }
    }

    public DbAuthType AuthType
    {
      get => authType;
      set
      {
        if (authType == value)
          return;
        authType = value;
        // Changing the auth type clears any earlier error, because that error belonged to the
        // previous credentials.
        ErrorMessage = string.Empty;
        OnPropertyChanged(nameof(AuthType));
      }
    }

    public RecoveryModel RecoveryModel
    {
      get => recoveryModel;
      set
      {
        if (recoveryModel == value)
          return;
        recoveryModel = value;
        OnPropertyChanged(nameof(RecoveryModel));
      }
    }

    public Visibility IsSqlServerProviderType
    {
      get
      {
        // Hidden, unlike Collapsed, still reserves layout space for the SQL Server-only controls.
        if (wizardModel.DatabaseProvider != DbProviderType.SqlServer)
          return Visibility.Hidden;
        return Visibility.Visible;
      }
    }

    public bool SetRecoveryMode
    {
      // The getter reports false while SkipConfigure is set but keeps the stored choice, so
      // turning skip off restores it. The setter compares against the stored field, not against
      // this getter.
      get => setRecoveryMode && !SkipConfigure;
      set
      {
        if (value == setRecoveryMode)
          return;
        setRecoveryMode = value;
        OnPropertyChanged(nameof(SetRecoveryMode));
      }
    }

    public bool SetIsolationLevel
    {
      get => setIsolationLevel;
      set
      {
        if (value == setIsolationLevel)
          return;
        setIsolationLevel = value;
        OnPropertyChanged(nameof(SetIsolationLevel));
      }
    }

    public override void OnActivated()
    {
      base.OnActivated();
      if (activated)
        return;
      activated = true;
      // AuthType is assigned through its property so that the change is raised and ErrorMessage is
      // cleared.
      AuthType = wizardModel.DatabaseAuthType;
      userName = wizardModel.DatabaseAuthUserName;
      userPassword = wizardModel.DatabaseAuthUserPassword;
      trustServerCertificate = wizardModel.TrustServerCertificate;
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

    /// <summary>
    /// Lists every RecoveryModel value in declaration order, for a selector.
    /// </summary>
    public IEnumerable<RecoveryModel> RecoveryModels =>
      Enum.GetValues(typeof(RecoveryModel)).Cast<RecoveryModel>();

    public ICommand ChangeAuthCommand => changeAuthCommand ?? (changeAuthCommand = new RelayCommand(x => ChangeAuth(),
      x => true));

    /// <summary>
    /// Opens a modal auth dialog owned by the wizard view and filled with the current values. The
    /// values are copied back only if ShowDialog returns true. A false or null result leaves all
    /// four values unchanged. Only AuthType goes through a property. The other three are plain
    /// field writes and raise no change notification.
    /// </summary>
    private void ChangeAuth()
    {
      AuthSettingsViewModel settingsViewModel =
        new AuthSettingsViewModel(new AuthSettingsWindow { Owner = Wizard.model.View });
      settingsViewModel.AuthType = AuthType;
      settingsViewModel.Login = userName;
      settingsViewModel.Password = userPassword;
      settingsViewModel.TrustServerCertificate = trustServerCertificate;
      if (!settingsViewModel.View.ShowDialog().GetValueOrDefault())
        return;
      userName = settingsViewModel.Login;
      userPassword = settingsViewModel.Password;
      AuthType = settingsViewModel.AuthType;
      trustServerCertificate = settingsViewModel.TrustServerCertificate;
    }

    /// <summary>
    /// The async lambda awaits TestTask, and the command can always execute.
    /// </summary>
    public ICommand TestCommand => testCommand ?? (testCommand = new RelayCommand(async x => await TestTask(), x => true));

    /// <summary>
    /// Shows the loader and then works on a thread pool thread in two phases. Creating the database
    /// (only when IsNewDatabase) and preparing it each have their own catch block. A failure shows
    /// the exception dialog on the UI thread and ends the task without moving on. A creation
    /// failure therefore also skips preparation.
    /// </summary>
    private System.Threading.Tasks.Task TestTask()
    {
      Wizard.LoaderVisible = true;
      var task = System.Threading.Tasks.Task.Run(() =>
      {
        if (wizardModel.IsNewDatabase)
          try
          {
            switch (wizardModel.DatabaseProvider)
            {
              case DbProviderType.SqlServer:
                SqlServerInstanceService.CreateDatabase(wizardModel.DatabaseInstance, wizardModel.DatabaseName,
                  trustServerCertificate, AuthType, userName, userPassword);
                break;
              case DbProviderType.PostgreSQL:
                PostgreSqlInstanceService.CreateDatabase(wizardModel.DatabaseHost, wizardModel.DatabaseName, userName,
                  userPassword, wizardModel.DatabasePort);
                break;
            }
          }
          catch (Exception ex)
          {
            // WPF windows must be created on the dispatcher thread. Invoke blocks the worker until
            // the dialog closes.
            BootstrapApplication.Dispatcher.Invoke(() =>
            {
              var exceptionViewModel = new HandleExceptionViewModel(ex) { AbortVisibility = Visibility.Hidden };
              new HandleExceptionWindow { DataContext = exceptionViewModel, Owner = Wizard.model.View }
                .ShowDialog();
            });
            return;
          }

        try
        {
          switch (wizardModel.DatabaseProvider)
          {
            case DbProviderType.SqlServer:
              // When SetRecoveryMode is off, this passes an empty string instead of the
              // RecoveryModel name. SetRecoveryMode is also off whenever SkipConfigure is set.
              SqlServerInstanceService.PrepareDatabase(AuthType, trustServerCertificate, userName, userPassword,
                SetRecoveryMode ? RecoveryModel.GetString() : string.Empty, SetIsolationLevel, wizardModel);
              break;
            case DbProviderType.PostgreSQL:
              PostgreSqlInstanceService.PrepareDatabase(userName, userPassword, wizardModel);
              break;
          }

          // Passing this to Next skips its Apply check, so moving on from here does not re-enter
          // this step's Apply and start another test.
          BootstrapApplication.Dispatcher.Invoke(() =>
          {
            wizardModel.IsDatabaseAlreadyConfigured = true;
            Wizard.CurrentStep = Wizard.Next(this);
          });
        }
        catch (Exception ex)
        {
          BootstrapApplication.Dispatcher.Invoke(() =>
          {
            var exceptionViewModel = new HandleExceptionViewModel(ex) { AbortVisibility = Visibility.Hidden };
            new HandleExceptionWindow { DataContext = exceptionViewModel, Owner = Wizard.model.View }
              .ShowDialog();
          });
        }
      });
      // The continuation runs whatever the outcome, hiding the loader on the UI thread after
      // success, handled failure or any other exception.
      task.ContinueWith(task1 => { BootstrapApplication.Dispatcher.Invoke(() => Wizard.LoaderVisible = false); });
      // This returns the work task, not the continuation, so awaiting it does not wait for the
      // loader to be hidden.
      return task;
    }

    /// <summary>
    /// Called from WizardViewModel.Next when the user clicks Next. A true result lets the wizard
    /// advance, and a false result keeps this step current.
    /// </summary>
    public override bool Apply()
    {
      if (SkipConfigure || wizardModel.IsDatabaseAlreadyConfigured)
      {
        bool apply = base.Apply();
        // An already configured database advances with the base result and no prompt. Only a skip
        // of a database that is not configured reaches the warning.
        if (wizardModel.IsDatabaseAlreadyConfigured)
          return apply;
        // Dispatcher.Invoke runs the warning box on the UI thread. WaitOne returns once the
        // callback has recorded the answer, so apply holds true only if the user pressed OK.
        var waitHandle = new System.Threading.ManualResetEvent(false);
        BootstrapApplication.Dispatcher.Invoke(
          new Action(() =>
          {
            apply = MessageBox.Show(Wizard.model.View, Strings.Str_SkippingWillResultBad,
                      Strings.Str_Warning, MessageBoxButton.OKCancel, MessageBoxImage.Warning) ==
                    MessageBoxResult.OK;
            waitHandle.Set();
          }));
        waitHandle.WaitOne();
        return apply;
      }

      // This starts the test without awaiting it.
      TestTask();
      // The step is marked configured by the task itself, only after preparation succeeds.
      return false;
    }
  }
}
