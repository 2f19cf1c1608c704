using System.Windows;
using System.Windows.Controls;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
	/// <summary>
	/// Логика взаимодействия для AddOrEditHostUrlWindow.xaml
	/// </summary>
	public partial class AddOrEditHostUrlWindow : Window
	{
		/// <summary>
		/// The DataContext comes from AddOrEditHostUrlViewModel, which sets itself on this window.
		/// </summary>
		public AddOrEditHostUrlWindow()
		{
			InitializeComponent();
		}
	}

}
