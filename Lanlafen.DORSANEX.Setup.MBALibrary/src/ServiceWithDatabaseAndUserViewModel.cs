/*
 * Base wizard page for a service that needs a web port, a Windows run-as account and a database.
 * The constructor copies the model's port, account and provider into editable properties. Changing
 * the provider swaps in a cached sub-view-model and its view for that provider. Apply then
 * validates and writes everything back to the model in a fixed order. Subclasses only supply
 * titles, a default database name and a default port.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Lanlafen.DORSANEX.Setup.MBALibrary.DatabaseViews;
using Lanlafen.DORSANEX.Setup.MBALibrary.Helpers;
using System;
using System.Windows.Threading;
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
    /// <summary>
    /// Provides IModel for wizard services with DB and authenticate user params. Audit,KPI, etc.
    /// </summary>
    public abstract class ServiceWithDatabaseAndUserViewModel : WizardViewModelBase, IErrorMessageInfo
    {
        private string servicePort;
        private bool isLocalSystem;
        private string serviceUserName;
        private string serviceUserPassword;
        private ICommand changeAccount;
        private string errorMessage;
        private DbProviderType databaseProvider;
        private DatabaseProviderViewModelBase dbProviderViewModel;
        private UserControl dbProviderView;
        /// <summary>
        /// One sub-view-model per provider, created on first use and kept, so switching to another
        /// provider and back keeps what was entered.
        /// </summary>
        private MsSqlServerProviderViewModel msSqlProviderViewModel;
        private PostgresqlProviderViewModel postgreSqlProviderViewModel;

        public abstract string DefaultDatabaseName { get; }

        public abstract ushort DefaultPort { get; }

        protected IModelWithAccountWebPortDb Model { get; set; }

        public override string ShortTitle => Model.ShortName;

        public override bool IsDisabled => !Model.IsConfigurable;

        public string DefaultPortIsStr => string.Format(Strings.Str_DefaultIs, DefaultPort);

        public string ServicePort
        {
            get => servicePort;
            set
            {
                if (servicePort == value)
                    return;

                servicePort = value;
                OnPropertyChanged(nameof(ServicePort));
            }
        }

        public bool IsLocalSystem
        {
            get => isLocalSystem;
            set
            {
                if (isLocalSystem == value)
                    return;

                isLocalSystem = value;
                ErrorMessage = string.Empty;
                OnPropertyChanged(nameof(IsLocalSystem));
            }
        }

        public string ServiceUserName
        {
            get => serviceUserName;
            set
            {
                if (serviceUserName == value)
                    return;

                serviceUserName = value;
                ErrorMessage = string.Empty;
                OnPropertyChanged(nameof(ServiceUserName));
            }
        }

        public string ServiceUserPassword
        {
            get => serviceUserPassword;
            set
            {
                if (serviceUserPassword == value) return;
                serviceUserPassword = value;
                ErrorMessage = string.Empty;
                OnPropertyChanged(nameof(ServiceUserPassword));
            }
        }

        /// <summary>
        /// Created once on first read. Running it opens the account picker, and the chosen name is
        /// taken only when the dialog reports success.
        /// </summary>
        public ICommand ChangeAccount
            => changeAccount ?? (changeAccount = new RelayCommand(par => ShowAccountWindow()));

        private void ShowAccountWindow()
        {
            if (DialogHelper.ShowAccountDialog(out var userAccount))
                ServiceUserName = userAccount;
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

        /// <summary>
        /// Every value of DbProviderType, for the provider drop-down.
        /// </summary>
        public DbProviderType[] ProviderList { get; } = Enum.GetValues(typeof(DbProviderType)).Cast<DbProviderType>().ToArray();

        public DbProviderType DatabaseProvider
        {
            get => databaseProvider;
            set
            {
                if (databaseProvider == value)
                    return;
                databaseProvider = value;
                ErrorMessage = string.Empty;
                // The matching sub-view-model and its view are swapped in before the change
                // notification, so listeners already see the new provider's page.
                ChangeDbProvider();
                OnPropertyChanged(nameof(DatabaseProvider));
            }
        }

        public DatabaseProviderViewModelBase DbProviderViewModel
        {
            get
            {
                // Creation is lazy. If the model's provider equals the field's default value, the
                // DatabaseProvider setter in the constructor returned early without calling
                // ChangeDbProvider, so the first read here does it.
                if (dbProviderViewModel == null)
                    ChangeDbProvider();
                return dbProviderViewModel;
            }
            set
            {
                if (dbProviderViewModel == value)
                    return;
                dbProviderViewModel = value;
                ErrorMessage = string.Empty;
                // Keeps the displayed view in step with the sub-view-model, since each provider
                // sub-view-model carries its own view.
                DbProviderView = dbProviderViewModel.DatabaseProviderView;
                OnPropertyChanged(nameof(DbProviderViewModel));
            }
        }

        public UserControl DbProviderView
        {
            get
            {
                if (dbProviderViewModel == null)
                    ChangeDbProvider();
                return dbProviderView;
            }
            set
            {
                if (dbProviderView == value)
                    return;
                dbProviderView = value;
                ErrorMessage = string.Empty;
                OnPropertyChanged(nameof(DbProviderView));
            }
        }

        /// <summary>
        /// Picks or creates the sub-view-model for the current provider and assigns it through the
        /// DbProviderViewModel setter, which also swaps DbProviderView. A provider value with no
        /// case leaves the current one in place.
        /// </summary>
        private void ChangeDbProvider()
        {
            switch (databaseProvider)
            {
                case DbProviderType.SqlServer:
                    DbProviderViewModel = msSqlProviderViewModel ??
                           (msSqlProviderViewModel= new MsSqlServerProviderViewModel(DefaultDatabaseName, Wizard, this, Model));
                    return;
                case DbProviderType.PostgreSQL:
                    DbProviderViewModel = postgreSqlProviderViewModel ??
                           (postgreSqlProviderViewModel= new PostgresqlProviderViewModel(DefaultDatabaseName, Wizard, this, Model));
                    return;
            }
        }

        protected ServiceWithDatabaseAndUserViewModel(
            WizardViewModel wizard,
            IModelWithAccountWebPortDb model)
            : base(wizard)
        {
            Model = model;
            // Host models get a marker string instead of a port number. Apply recognises it and,
            // for them, skips port validation and leaves WebPort unchanged.
            ServicePort = model is HostModel ? "ModelIsHostModel" : model.WebPort.ToString();
            IsLocalSystem = model.IsLocalSystem;
            
            // With the local system account the name and password boxes start empty; the model's
            // stored credentials are shown only for a named account.
            if (IsLocalSystem) {
                ServiceUserName = string.Empty;
                ServiceUserPassword = string.Empty;
            }
            else {
                ServiceUserName = model.UserNameFull;
                ServiceUserPassword = model.UserPassword;
            }
            
            DatabaseProvider = model.DatabaseProvider;
        }

        /// <summary>
        /// Steps run in order: port, account, account rights, account fields, provider data,
        /// connection test, connection string, then the database uniqueness check. The model is
        /// written as each step passes, so a later failure returns false with earlier values
        /// already stored. Any exception puts its full text in ErrorMessage and returns false.
        /// </summary>
        public override bool Apply()
        {
            base.Apply();

            try {
                // check port
                if (ServicePort != "ModelIsHostModel") {
                    // The model's upgrade port is passed to the port validation. A non-blank
                    // message means the port was rejected, and WebPort is left unchanged.
                    ErrorMessage = ValidateHelper.ValidatePort(ServicePort, Model.UpgradeWebPort);
                    if (!string.IsNullOrWhiteSpace(ErrorMessage)) {
                        return false;
                    }
                    Model.WebPort = ushort.Parse(ServicePort);
                }
                
                // check account data
                if (!IsLocalSystem) {
                    ErrorMessage = ValidateHelper.ValidateUser(ServiceUserName, ServiceUserPassword);
                    if (!string.IsNullOrEmpty(ErrorMessage)) {
                        return false;
                    }
                    DialogHelper.UserIsHaveRight(ServiceUserName, Wizard.model.View);
                }
                
                // fill service account data
                Model.IsLocalSystem = IsLocalSystem;
                if (IsLocalSystem) {
                    // The local system account is stored by its fixed full name with an empty
                    // password.
                    Model.UserNameFull = SecurityService.SystemUserNameFull;
                    Model.UserPassword = string.Empty;
                }
                else {
                    // A bare name is qualified with the current user's domain: svc-audit under
                    // domain CORP is stored as CORP\svc-audit. A name that already holds a
                    // backslash is kept as typed.
                    Model.UserNameFull = ServiceUserName.Contains(@"\") ? ServiceUserName : Environment.UserDomainName + @"\" + ServiceUserName;
                    Model.UserPassword = ServiceUserPassword;
                }

                // fill databse data
                Model.DatabaseProvider = DatabaseProvider;
                // FillProviderData copies the provider page's fields into the model. When it
                // returns false, Apply returns false without setting ErrorMessage here.
                if (!dbProviderViewModel.FillProviderData())
                    return false;
                
                if (!dbProviderViewModel.CheckConnection(out var message))
                {
                    ErrorMessage = message;
                    return false;
                }
                // The connection string is stored only after the connection test passes.
                Model.ConnectionString = dbProviderViewModel.GetConnectionString();
                if (!CheckDbInstanceTaken()) {
                    ErrorMessage = string.Format(Strings.Str_DB_alrady_taken, DbProviderViewModel.DatabaseName);
                    return false;
                }
                
                return true;
            }
            catch (Exception ex) {
                ErrorMessage = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Returns true when the database is free. It joins the chosen instance and database name
        /// and compares the result with DatabaseInstance plus DatabaseName of each of the five
        /// service models, skipping the model this page edits by reference. Example: instance SRV01
        /// and name Audit give SRV01Audit, which collides with any other model that stores the same
        /// pair.
        /// </summary>
        private bool CheckDbInstanceTaken()
        {
            var instanceAndDbName = DbProviderViewModel.GetDbInstance() + DbProviderViewModel.DatabaseName;
            var list = new List<IModelWithAccountWebPortDb> {
                Wizard.model.Audit,
                Wizard.model.Kpi,
                Wizard.model.Messenger,
                Wizard.model.ToolManagement,
                Wizard.model.Host
            };

            return list.All(x => ReferenceEquals(x, Model) || x.DatabaseInstance + x.DatabaseName != instanceAndDbName);
        }
    }
}
