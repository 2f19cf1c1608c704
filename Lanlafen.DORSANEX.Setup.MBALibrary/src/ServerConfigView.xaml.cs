using System.Windows;
using System.Windows.Controls;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
    /// <summary>
    /// Interaction logic for ServerConfigView.xaml
    /// </summary>
    public partial class ServerConfigView : UserControl
    {
        public ServerConfigView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// PasswordBox.Password cannot be bound in WPF, so each change is copied to the view model.
        /// </summary>
        private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (sender is PasswordBox passwordBox && DataContext is ServerConfigViewModel vm)
                vm.ServerUserPassword = passwordBox.Password;
        }
    }
}
