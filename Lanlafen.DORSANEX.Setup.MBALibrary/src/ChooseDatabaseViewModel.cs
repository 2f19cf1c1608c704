/*
 * Drives the database selection dialog for one server instance. Construction starts a background
 * scan that lists the instance's databases. The auth and pooling dialogs edit the connection
 * settings held here; when either is confirmed, the chosen database is cleared and the list is
 * scanned again with the new settings. OK either creates a new database or accepts an existing
 * one, working on a pool thread while a loader is shown. Changes that background work makes to
 * bound properties go through BootstrapApplication.Dispatcher.Invoke, and View must be set before
 * any command that closes the window runs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Threading.Tasks;
using Npgsql;
using HandleExceptionVm = Lanlafen.DORSANEX.Setup.MBALibrary.HandleExceptionViewModel;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
	public class ChooseDatabaseViewModel : PropertyNotifyBase
	{
		#region Bindable properties

		public ChooseDatabaseWindow View { get; set; }

		#region Connection settings data

		public string InstanceName { get; set; }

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

		private bool pooling;
		public bool Pooling
		{
			get => pooling;
			set
			{
				if (pooling == value) return;
				pooling = value;
				OnPropertyChanged(nameof(Pooling));
			}
		}

		private int minPoolSize;
		public int MinPoolSize
		{
			get => minPoolSize;
			set
			{
				if (minPoolSize == value) return;
				minPoolSize = value;
				OnPropertyChanged(nameof(MinPoolSize));
			}
		}

		private int maxPoolSize;
		public int MaxPoolSize
		{
			get => maxPoolSize;
			set
			{
				if (maxPoolSize == value) return;
				maxPoolSize = value;
				OnPropertyChanged(nameof(MaxPoolSize));
			}
		}

		/// <summary>
		/// Credentials kept as plain fields. They are passed to the auth dialog and to each
		/// database call, and are only replaced when that dialog closes with a true result.
		/// </summary>
		internal string userName;
		internal string userPassword;

		#endregion //Connection settings data

		#region Auth settings command

		private ICommand changeAuthCommand;

		public ICommand ChangeAuthCommand => changeAuthCommand ?? (changeAuthCommand = new RelayCommand(x => ChangeAuth(),
			x =>
			{
				return true;
			}));

		#endregion //Auth settings command

		#region Pooling settings command

		private ICommand changePoolingCommand;

		public ICommand ChangePoolingCommand => changePoolingCommand ?? (changePoolingCommand = new RelayCommand(x => ChangePooling(),
			x =>
			{
				return true;
			}));

		#endregion //Pooling settings command

		#region Loader visibility

		private bool loaderVisible;
		public bool LoaderVisible
		{
			get => loaderVisible;
			private set
			{
				if (value == loaderVisible) return;
				loaderVisible = value;
				OnPropertyChanged(nameof(LoaderVisible));
			}
		}

		#endregion //Loader visibility

		#region Database

		private bool isNewDatabase;
		public bool IsNewDatabase
		{
			get => isNewDatabase;
			set
			{
				if (isNewDatabase == value) return;
				isNewDatabase = value;
				OnPropertyChanged(nameof(IsNewDatabase));
				// OkText depends on this flag, so the button label is refreshed along with it.
				OnPropertyChanged(nameof(OkText));
			}
		}

		private string newDatabase;
		public string NewDatabase
		{
			get => newDatabase;
			set
			{
				if (newDatabase == value) return;
				newDatabase = value;
				OnPropertyChanged(nameof(NewDatabase));
			}
		}

		private string database;
		public string Database
		{
			get => database;
			set
			{
				if (database == value) return;
				database = value;
				OnPropertyChanged(nameof(Database));
			}
		}

		#endregion //Database

		#region Error message

		private string errorMessage;
		public string ErrorMessage
		{
			get => errorMessage;
			set
			{
				if (errorMessage == value) return;
				errorMessage = value;
				OnPropertyChanged(nameof(ErrorMessage));
			}
		}

		#endregion //Error message
		#region Database list

		private IEnumerable<string> databases;
		public IEnumerable<string> Databases
		{
			get => databases;
			private set
			{
				databases = value;
				OnPropertyChanged(nameof(Databases));
			}
		}

		#endregion //Database list
		#region DialogResult commands

		private ICommand okCommand;
		public ICommand OkCommand => okCommand ?? (okCommand = new RelayCommand(async x => await OkTask(),
			par =>
			{
				// Enabled only when the name for the current mode is filled: NewDatabase when
				// creating, Database when picking an existing one.
				return isNewDatabase ? !string.IsNullOrEmpty(NewDatabase) : !string.IsNullOrEmpty(Database);
			}));

		public string OkText =>
			isNewDatabase ? Strings.Str_Create : "OK";

		private ICommand cancelCommand;
		public ICommand CancelCommand => cancelCommand ?? (cancelCommand = new RelayCommand(par => { View.DialogResult = false; View.Close(); },
			par =>
			{
				return true;
			}));

		#endregion //DialogResult commands

		#endregion //Bindable properties
		public ChooseDatabaseViewModel(string instanceName)
		{
			InstanceName = instanceName;
			// Scanning runs off the UI thread, so the window can open while the server is queried.
			Task.Run(ScanDatabases);
		}

		private void ChangeAuth()
		{
			var view = new AuthSettingsWindow { Owner = View };
			var vm = new AuthSettingsViewModel(view)
			{
				TrustServerCertificate = trustServerCertificate,
				AuthType = authType,
				Login = userName,
				Password = userPassword,
			};
			// On cancel nothing is copied back and no rescan happens.
			if (vm.View.ShowDialog() == true)
			{
				userName = vm.Login;
				userPassword = vm.Password;
				trustServerCertificate = vm.TrustServerCertificate;
				AuthType = vm.AuthType;
				// The previous selection may not exist under the new credentials, so it is cleared
				// before the list is rebuilt.
				Database = string.Empty;
				Task.Run(ScanDatabases);
			}
		}

		private void ChangePooling()
		{
			var view = new PoolingSettingsWindow { Owner = View };
			var vm = new PoolingSettingsViewModel(view)
			{
				Pooling = pooling,
				MinPoolSize = minPoolSize,
				MaxPoolSize = maxPoolSize,
			};
			if (vm.View.ShowDialog() == true)
			{
				Pooling = vm.Pooling;
				MinPoolSize = vm.MinPoolSize;
				MaxPoolSize = vm.MaxPoolSize;
				Database = string.Empty;
				Task.Run(ScanDatabases);
			}
		}

		private void ScanDatabases()
		{
			// Clears the old list and error first, so the UI shows nothing stale while the query
			// runs.
			BootstrapApplication.Dispatcher.Invoke(
				() =>
				{
					ErrorMessage = string.Empty;
					Databases = null;
				});
			try
			{
				var databases = SqlServerInstanceService.GetDatabases(InstanceName, trustServerCertificate, authType, userName, userPassword, pooling, minPoolSize, maxPoolSize);
				BootstrapApplication.Dispatcher.Invoke(
					() =>
					{
						ErrorMessage = string.Empty;
						Databases = databases;
					});
			}
			catch (Exception e)
			{
				BootstrapApplication.Dispatcher.Invoke(
					() =>
					{
						// Breaks the message after each sentence for display; for example "Login
						// failed. Check user." becomes two lines. The list is set to an empty
						// array here, instead of the null it holds while scanning.
						ErrorMessage = e.Message.Replace(". ", ".\n");
						Databases = new string[0];
					});
			}
		}

		private Task OkTask()
		{
			return Task.Run(() =>
			{
				// The loader is raised through the dispatcher because this body runs on a pool
				// thread.
				BootstrapApplication.Dispatcher.Invoke(() => { LoaderVisible = true; });
				try
				{
					if (IsNewDatabase)
					{
						try
						{
							SqlServerInstanceService.CreateDatabase(InstanceName, NewDatabase, TrustServerCertificate, AuthType,
								userName, userPassword);
							// Database takes the created name, so it holds that name once the
							// dialog closes with true.
							Database = NewDatabase;

							BootstrapApplication.Dispatcher.Invoke(() =>
							{
								View.DialogResult = true;
								View.Close();
							});
						}
						catch (Exception e)
						{
							// A failed creation leaves this dialog open and shows the error in a
							// modal window with its abort button hidden.
							BootstrapApplication.Dispatcher.Invoke(() =>
							{
								var vmHandleX = new HandleExceptionVm(e) {AbortVisibility = Visibility.Hidden};
								var viewHandleX = new HandleExceptionWindow {DataContext = vmHandleX, Owner = View};
								viewHandleX.ShowDialog();
							});
						}
					}
					else
					{
						if (!string.IsNullOrEmpty(Database))
						{
							BootstrapApplication.Dispatcher.Invoke(() =>
							{
								View.DialogResult = true;
								View.Close();
							});
						}
					}
				}
				finally
				{
					// Runs even when an exception escapes, so the loader is hidden on every path.
					BootstrapApplication.Dispatcher.Invoke(() => { LoaderVisible = false; });
				}
			});
		}
	}
}
