/*
 * Stops the window from closing on any step except the final one, and sends the close through the
 * wizard's cancel flow instead.
 */
using System.ComponentModel;
using System.Windows;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// Interaction logic for MainWindow.xaml
  /// </summary>
  public partial class MainWindow : Window
  {
    public MainWindow()
    {
      InitializeComponent();
    }

    private void MainWindow_OnClosing(object sender, CancelEventArgs e)
    {
      var viewModel = DataContext as WizardViewModel;
      if (viewModel == null)
        return;
      // CloseHandled is true on every step except the final one, so the window stays open and
      // Cancel asks the user to confirm.
      e.Cancel = viewModel.CloseHandled();
      if (e.Cancel)
        viewModel.Cancel();
    }
  }
}
