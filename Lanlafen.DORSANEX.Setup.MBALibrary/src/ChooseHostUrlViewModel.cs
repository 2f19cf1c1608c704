/*
 * Backs the host URL list dialog. It holds an editable collection of UrlModel entries seeded from
 * the constructor, with add, edit and delete commands that open AddOrEditHostUrlWindow as a modal
 * child. After an add or edit, the list is checked for duplicates using UrlModel equality and is
 * collapsed to unique entries if any appear. SelectedIdx and SelectedUrl are set by bindings, and
 * they are what the edit and delete commands act on.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
	internal class ChooseHostUrlViewModel : PropertyNotifyBase
	{
		private int selectedIdx = -1;
		internal readonly ChooseHostUrlWindow View;

		#region Bind properties

		private ObservableCollection<UrlModel> urls;
		public ObservableCollection<UrlModel> Urls
		{
			get => urls;
			set
			{
				if (value == urls) return;
				urls = value;
				OnPropertyChanged(nameof(Urls));
			}
		}

		public int SelectedIdx
		{
			get => selectedIdx;
			set
			{
				if (value == selectedIdx) return;
				selectedIdx = value;
				OnPropertyChanged(nameof(SelectedIdx));
			}
		}


		private UrlModel selectedUrl;
		public UrlModel SelectedUrl
		{
			get => selectedUrl;
			set
			{
				if (value == selectedUrl) return;
				selectedUrl = value;
				// Edit mode follows whether anything is selected; clearing the selection through
				// ListBoxResetSelectionCommand turns it off.
				IsEditMode = value != null;
				OnPropertyChanged(nameof(SelectedUrl));
			}
		}

		private bool isEditMode;
		public bool IsEditMode
		{
			get => isEditMode;
			set
			{
				if (value == isEditMode) return;
				isEditMode = value;
				OnPropertyChanged(nameof(IsEditMode));
			}
		}

		private ICommand chooseResultUrl;

		public ICommand ChooseResultUrl => chooseResultUrl ?? (chooseResultUrl = new RelayCommand(x =>
			{
				View.DialogResult = true;
				View.Close();
			},
			x =>
			{
				return true;
			}));

		private ICommand listBoxResetSelectionCommand;

		public ICommand ListBoxResetSelectionCommand => listBoxResetSelectionCommand ?? (listBoxResetSelectionCommand =
			new RelayCommand(x =>
				{
					SelectedUrl = null;
				},
				x =>
				{
					return true;
				}));

		private ICommand addUrlCommand;
		public ICommand AddUrlCommand => addUrlCommand ?? (addUrlCommand = new RelayCommand(x =>
			{
				var hostUrlWindowAdd = new AddOrEditHostUrlWindow { Owner = View };
				var hostUrlAddViewModel = new AddOrEditHostUrlViewModel(hostUrlWindowAdd);
				if (hostUrlAddViewModel.View.ShowDialog() == true)
				{
					Urls.Add(new UrlModel() { Protocol = hostUrlAddViewModel.Protocol, Domain = hostUrlAddViewModel.Domain, Port = hostUrlAddViewModel.Port });
					UrlModel[] uniqueUrlModels = Urls.Distinct().ToArray();
					if (Urls.Count > uniqueUrlModels.Length)
					{
						// Replacing the whole collection goes through the Urls setter, which
						// raises a change notification so the bound list picks up the new
						// instance.
						Urls = new ObservableCollection<UrlModel>(uniqueUrlModels);
					}
				}
			},
			x =>
			{
				return true;
			}));

		private ICommand editUrlCommand;
		public ICommand EditUrlCommand => editUrlCommand ?? (editUrlCommand = new RelayCommand(x =>
			{
				var hostUrlWindowedit = new AddOrEditHostUrlWindow { Owner = View };
				var hostUrlEditViewModel = new AddOrEditHostUrlViewModel(hostUrlWindowedit, selectedUrl);
				if (hostUrlEditViewModel.View.ShowDialog() == true)
				{
					// The edited entry is written as a new object at the selected position rather
					// than changing the old one.
					Urls[SelectedIdx] = (new UrlModel() { Protocol = hostUrlEditViewModel.Protocol, Domain = hostUrlEditViewModel.Domain, Port = hostUrlEditViewModel.Port });
					UrlModel[] uniqueModelUrls = Urls.Distinct().ToArray();
					if (Urls.Count > uniqueModelUrls.Length)
					{
						Urls = new ObservableCollection<UrlModel>(uniqueModelUrls);
					}
				}
			},
			x =>
			{
				return true;
			}));

		private ICommand deleteUrlCommand;
		public ICommand DeleteUrlCommand => deleteUrlCommand ?? (deleteUrlCommand = new RelayCommand(x =>
			{
				Urls.RemoveAt(selectedIdx);
			},
			x =>
			{
				return true;
			}));

		#endregion //Bind properties

		public ChooseHostUrlViewModel(ChooseHostUrlWindow hostUrlWindow, params UrlModel[] urls)
		{
			View = hostUrlWindow;
			View.DataContext = this;
			Urls = new ObservableCollection<UrlModel>(urls);
		}
	}
}
