/*
 * Code-behind for the host settings view that copies every password edit into the view model,
 * because a WPF PasswordBox's Password cannot be data-bound.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  public partial class HostConfigView : UserControl
  {
    public HostConfigView()
    {
      InitializeComponent();
    }

    private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
    {
      var passwordBox = sender as PasswordBox;
      var viewModel = this.DataContext as HostConfigViewModel;
      // If the sender is not a PasswordBox or the data context is not a HostConfigViewModel, the
      // edit is dropped and the view model keeps its old password.
      if (passwordBox != null && viewModel != null)
        viewModel.ServiceUserPassword = passwordBox.Password;
    }
  }
}
