/*
 * Backs the connection pooling dialog. The owner sets Pooling and the pool sizes, shows the
 * window, and reads them back when it closes with a true DialogResult.
 */
using System.Windows;
using System.Windows.Input;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
	internal class PoolingSettingsViewModel : PropertyNotifyBase
	{

		#region Bindable properties

		public PoolingSettingsWindow View { get; }

		#region OkCancel command

		private ICommand okCommand;

		public ICommand OkCommand => okCommand ?? (okCommand = new RelayCommand(par =>
			{
				View.DialogResult = true;
				View.Close();
			},
			par =>
			{
				// OK stays disabled unless the maximum strictly exceeds the minimum; for example,
				// min 5 and max 5 disables it, while min 5 and max 6 enables it. This check
				// applies whether or not Pooling is on.
				return MaxPoolSize > MinPoolSize;
			}));

		private ICommand cancelCommand;

		public ICommand CancelCommand => cancelCommand ?? (cancelCommand = new RelayCommand(par =>
			{
				View.DialogResult = false;
				View.Close();
			}));

		#endregion //OkCancel command

		#region Pooling settings data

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

		#endregion //Pooling settings data

		#endregion //Bindable properties

		public PoolingSettingsViewModel(PoolingSettingsWindow view)
		{
			this.View = view;
			View.DataContext = this;
		}
	}
}
