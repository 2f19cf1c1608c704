/*
 * Backs the database sign-in dialog. It holds the login, password, authentication type and
 * certificate-trust flag, which the owner fills in before showing the window and reads back after
 * the window closes with a true result. The view model makes itself the window's DataContext, and
 * its two commands close the window with a true or false DialogResult.
 */
using System.Security.Principal;
using System.Windows;
using System.Windows.Input;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
	internal class AuthSettingsViewModel : PropertyNotifyBase
	{

		#region Bindable properties

		public AuthSettingsWindow View { get; }

		#region Auth settings data

		private string login;
		public string Login
		{
			get => login;
			set
			{
				login = value;
				OnPropertyChanged(nameof(Login));
			}
		}

		public string Password { get; set; }

		/// <summary>
		/// Read fresh on each access from the identity of the process's current Windows account, so
		/// it shows which account integrated sign-in would use.
		/// </summary>
		public string WindowsLogin => GetWindowsLogin();

		private bool trustServerCertificate;
		public bool TrustServerCertificate
		{
			get => trustServerCertificate;
			set
			{
				if (trustServerCertificate == value) return;
				trustServerCertificate = value;
				OnPropertyChanged(nameof(TrustServerCertificate));
			}
		}

		private DbAuthType authType;
		public DbAuthType AuthType
		{
			get => authType;
			set
			{
				if (authType == value) return;
				authType = value;
				OnPropertyChanged(nameof(AuthType));
			}
		}

		#region Auth commands

		private ICommand verifyConnectionCommand;
		/// <summary>
		/// Enabled for integrated sign-in, or when a login is typed and the window's password box
		/// is not empty. The password is read from the box itself, not from Password.
		/// </summary>
		public ICommand VerifyConnectionCommand => verifyConnectionCommand ?? (verifyConnectionCommand = new RelayCommand(par =>
			{
				View.DialogResult = true;
				View.Close();
			},
			par =>
			{
				return AuthType == DbAuthType.Integrated || !string.IsNullOrEmpty(Login) && View != null &&
				!string.IsNullOrEmpty(Login) && !string.IsNullOrEmpty(View.PbPassword.Password);
			}));

		private ICommand cancelCommand;
		public ICommand CancelCommand => cancelCommand ?? (cancelCommand = new RelayCommand(par =>
			{
				View.DialogResult = false;
				View.Close();
			}));

		#endregion //Auth commands
		#endregion //Auth settings data
		#region Loader visible

		private bool loaderVisible;
		public bool LoaderVisible
		{
			get => loaderVisible;
			set
			{
				if (loaderVisible == value) return;
				loaderVisible = value;
				OnPropertyChanged(nameof(LoaderVisible));
			}
		}

		#endregion //Loader visible

		#endregion //Bindable properties

		private static string GetWindowsLogin()
		{
			return WindowsIdentity.GetCurrent().Name;
		}

		public AuthSettingsViewModel(AuthSettingsWindow view)
		{
			this.View = view;
			View.DataContext = this;
		}
	}
}
