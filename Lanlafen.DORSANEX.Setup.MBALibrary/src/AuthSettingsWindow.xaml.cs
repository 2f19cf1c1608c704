using System.Windows;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// Sign-in settings dialog; its data context is an <see cref="AuthSettingsViewModel"/>.
  /// </summary>
  public partial class AuthSettingsWindow : Window
  {
    public AuthSettingsWindow()
    {
      InitializeComponent();
      // The password box cannot be bound: it shows the password the owner put in the view model.
      Loaded += (sender, e) => PbPassword.Password = (DataContext as AuthSettingsViewModel)?.Password ?? string.Empty;
    }

    private void PbPassword_OnPasswordChanged(object sender, RoutedEventArgs e)
    {
      if (DataContext is AuthSettingsViewModel vm)
        vm.Password = PbPassword.Password;
    }
  }
}
