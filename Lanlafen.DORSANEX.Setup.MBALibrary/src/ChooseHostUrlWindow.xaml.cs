using System.Windows;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// List of the host's listen addresses; its data context is set by ChooseHostUrlViewModel.
  /// </summary>
  public partial class ChooseHostUrlWindow : Window
  {
    public ChooseHostUrlWindow()
    {
      InitializeComponent();
    }
  }
}
