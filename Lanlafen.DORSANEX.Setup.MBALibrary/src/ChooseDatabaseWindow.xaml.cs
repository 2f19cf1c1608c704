/*
 * Wires a ChooseDatabaseWindow to its view model in both directions before loading its XAML, then
 * sets the localized title.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
	/// <summary>
	/// Логика взаимодействия для ChooseDatabaseWindow.xaml
	/// </summary>
	public partial class ChooseDatabaseWindow : Window
	{
		public ChooseDatabaseWindow(ChooseDatabaseViewModel viewModel)
		{
			DataContext = viewModel;
			viewModel.View = this;
			InitializeComponent();
			Title = Strings.Str_SelectDatabase;
		}
	}
}
