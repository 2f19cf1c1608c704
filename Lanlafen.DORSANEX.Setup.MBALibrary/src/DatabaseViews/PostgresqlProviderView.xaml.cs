using System.Windows;
using System.Windows.Controls;

namespace Lanlafen.DORSANEX.Setup.MBALibrary.DatabaseViews
{
  /// <summary>
  /// Interaction logic for PostgresqlProviderView.xaml
  /// </summary>
  public partial class PostgresqlProviderView : UserControl
  {
    public PostgresqlProviderView()
    {
      InitializeComponent();
      // The existing-database choice is the counterpart of IsNewDatabase; the stored password is
      // shown once the view model is attached.
      Loaded += (sender, e) =>
      {
        if (DataContext is PostgresqlProviderViewModel vm)
        {
          ExistingDb.IsChecked = !vm.IsNewDatabase;
          PbPassword.Password = vm.Password ?? string.Empty;
        }
      };
    }

    /// <summary>
    /// PasswordBox.Password cannot be bound in WPF, so each change is copied to the view model.
    /// </summary>
    private void PbPassword_OnPasswordChanged(object sender, RoutedEventArgs e)
    {
      if (DataContext is PostgresqlProviderViewModel vm)
        vm.Password = PbPassword.Password;
    }
  }
}
