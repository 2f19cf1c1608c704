/*
 * Wizard page for the VNC service's port and run-as account, read from and written to the Vnc part
 * of the wizard model. The constructor loads the account, OnActivated reloads the port on each
 * activation, and Apply validates the account and then the port before storing them. Editing any
 * input clears ErrorMessage. Unlike the service pages, this page has no database part.
 */
using System;
using System.Windows.Input;
using Lanlafen.DORSANEX.Setup.MBALibrary.Helpers;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
    public class VncConfigViewModel : WizardViewModelBase
    {
        private string errorMessage;

        private string hostPort;

        private string vncUserPassword;

        private string vncUserName;

        private bool isLocalSystem;

        private ICommand changeAccount;

        public override string StepTitle => Strings.Str_VncStepTitle;

        public override string ShortTitle => Wizard.model.Vnc.ShortName;
        
        public override string StepDescription => Strings.Str_DorsanexVncIsService;

        public override bool IsDisabled => !Wizard.model.Vnc.IsConfigurable;

        /// <summary>
        /// Writes the field directly and bypasses the HostPort setter, so the port text is
        /// refreshed from the model without clearing ErrorMessage.
        /// </summary>
        public override void OnActivated()
        {
            hostPort = Wizard.model.Vnc.WebPort.ToString();
            base.OnActivated();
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

        public string HostPort
        {
            get => hostPort;
            set
            {
                if (hostPort == value)
                    return;

                hostPort = value;
                ErrorMessage = string.Empty;
                OnPropertyChanged(nameof(HostPort));
            }
        }

        public string VncUserPassword
        {
            get => vncUserPassword;
            set
            {
                if (vncUserPassword == value) return;
                vncUserPassword = value;
                ErrorMessage = string.Empty;
                OnPropertyChanged(nameof(VncUserPassword));
            }
        }

        public string VncUserName
        {
            get => vncUserName;
            set
            {
                if (vncUserName == value) return;
                vncUserName = value;
                ErrorMessage = string.Empty;
                OnPropertyChanged(nameof(VncUserName));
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

        /// <summary>
        /// Created once; the chosen account name replaces VncUserName only when the dialog
        /// succeeds.
        /// </summary>
        public ICommand ChangeAccount
            => changeAccount ?? (changeAccount = new RelayCommand(par => ShowAccountWindow()));

        private void ShowAccountWindow()
        {
            if (DialogHelper.ShowAccountDialog(out var userAccount))
                VncUserName = userAccount;
        }

        /// <summary>
        /// Checks a named account first, then the port, and each failure returns false with
        /// ErrorMessage set. Only after both pass are the port and the account written to the Vnc
        /// model, and the base class's result is returned.
        /// </summary>
        public override bool Apply()
        {
            var result = base.Apply();

            if (!IsLocalSystem)
            {
                // check account data
                ErrorMessage = ValidateHelper.ValidateUser(VncUserName, VncUserPassword);
                if (!string.IsNullOrEmpty(ErrorMessage))
                {
                    return false;
                }

                // check account rights
                DialogHelper.UserIsHaveRight(VncUserName, Wizard.model.View);
            }

            // check port
            ErrorMessage = ValidateHelper.ValidatePort(hostPort, Wizard.model.Vnc.UpgradeWebPort);
            if (!string.IsNullOrWhiteSpace(ErrorMessage))
            {
                return false;
            }
            Wizard.model.Vnc.WebPort = ushort.Parse(hostPort);

            // fill service account data
            if (isLocalSystem)
            {
                // Switching to the local system account leaves the previously stored user name and
                // password in the model untouched.
                Wizard.model.Vnc.IsLocalSystem = true;
            } else {
                Wizard.model.Vnc.IsLocalSystem = false;
                // A name without a backslash is prefixed with the current user's domain, for
                // example vncuser becomes CORP\vncuser.
                Wizard.model.Vnc.UserNameFull = VncUserName.Contains(@"\") ? VncUserName : Environment.UserDomainName + @"\" + VncUserName;
                Wizard.model.Vnc.UserPassword = VncUserPassword;
            }

            return result;
        }

        public VncConfigViewModel(WizardViewModel wizard)
            : base(wizard)
        {
            // With the local system account the user boxes start empty; otherwise they show the
            // stored full name and password.
            isLocalSystem = wizard.model.Vnc.IsLocalSystem;
            if (isLocalSystem)
            {
                VncUserName = string.Empty;
                VncUserPassword = string.Empty;
            }
            else
            {
                VncUserName = wizard.model.Vnc.UserNameFull;
                VncUserPassword = wizard.model.Vnc.UserPassword;
            }
        }
    }
}
