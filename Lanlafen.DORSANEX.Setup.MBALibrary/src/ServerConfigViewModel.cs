using System;
using System.Windows.Input;
using Lanlafen.DORSANEX.Setup.MBALibrary.Helpers;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
    /// <summary>
    /// Configuration page for the server service: its data exchange port and its service account.
    /// </summary>
    public class ServerConfigViewModel : WizardViewModelBase
    {
        private string errorMessage;

        private string dataExchangePort;

        private string serverUserName;

        private string serverUserPassword;

        private bool isLocalSystem;

        private ICommand changeAccount;

        public override string StepTitle => Strings.Str_ServerStepTitle;

        public override string ShortTitle => Wizard.model.Server.ShortName;

        public override string StepDescription => Strings.Str_DorsanexServerIsService;

        public override bool IsDisabled => !Wizard.model.Server.IsConfigurable;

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

        public string DataExchangePort
        {
            get => dataExchangePort;
            set
            {
                if (dataExchangePort == value)
                    return;

                dataExchangePort = value;
                ErrorMessage = string.Empty;
                OnPropertyChanged(nameof(DataExchangePort));
            }
        }

        public string ServerUserName
        {
            get => serverUserName;
            set
            {
                if (serverUserName == value) return;
                serverUserName = value;
                ErrorMessage = string.Empty;
                OnPropertyChanged(nameof(ServerUserName));
            }
        }

        public string ServerUserPassword
        {
            get => serverUserPassword;
            set
            {
                if (serverUserPassword == value) return;
                serverUserPassword = value;
                ErrorMessage = string.Empty;
                OnPropertyChanged(nameof(ServerUserPassword));
            }
        }

        public bool IsLocalSystem
        {
            get => isLocalSystem;
            set
            {
                if (isLocalSystem == value) return;
                isLocalSystem = value;
                ErrorMessage = string.Empty;
                OnPropertyChanged(nameof(IsLocalSystem));
            }
        }

        public ICommand ChangeAccount
            => changeAccount ?? (changeAccount = new RelayCommand(par => ShowAccountWindow()));

        private void ShowAccountWindow()
        {
            if (DialogHelper.ShowAccountDialog(out var userAccount))
                ServerUserName = userAccount;
        }

        /// <summary>
        /// Checks the account, then the port; the installed server's own port counts as free.
        /// </summary>
        public override bool Apply()
        {
            var result = base.Apply();

            if (!IsLocalSystem)
            {
                ErrorMessage = ValidateHelper.ValidateUser(ServerUserName, ServerUserPassword);
                if (!string.IsNullOrEmpty(ErrorMessage))
                    return false;

                DialogHelper.UserIsHaveRight(ServerUserName, Wizard.model.View);
            }

            ErrorMessage = ValidateHelper.ValidatePort(DataExchangePort, Wizard.model.Server.DataExchangePort);
            if (!string.IsNullOrWhiteSpace(ErrorMessage))
                return false;
            Wizard.model.Server.DataExchangePort = ushort.Parse(DataExchangePort);

            Wizard.model.Server.IsLocalSystem = IsLocalSystem;
            if (IsLocalSystem)
            {
                Wizard.model.Server.UserNameFull = SecurityService.SystemUserNameFull;
                Wizard.model.Server.UserPassword = string.Empty;
            }
            else
            {
                Wizard.model.Server.UserNameFull = ServerUserName.Contains(@"\") ? ServerUserName : Environment.UserDomainName + @"\" + ServerUserName;
                Wizard.model.Server.UserPassword = ServerUserPassword;
            }

            return result;
        }

        /// <summary>
        /// A server without a stored port is offered the port the host uses for data exchange.
        /// </summary>
        public ServerConfigViewModel(WizardViewModel wizard)
            : base(wizard)
        {
            var server = wizard.model.Server;
            dataExchangePort = (server.DataExchangePort != 0 ? server.DataExchangePort : wizard.model.Host.DataExchangePort != 0 ? wizard.model.Host.DataExchangePort : (ushort)45619).ToString();
            isLocalSystem = server.IsLocalSystem;
            if (!isLocalSystem)
            {
                serverUserName = server.UserNameFull;
                serverUserPassword = server.UserPassword;
            }
        }
    }
}
