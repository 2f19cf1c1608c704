/*
 * Code-behind for the service settings page. WPF's PasswordBox.Password cannot be data-bound, so
 * the PasswordChanged handler copies each change into the view model's ServiceUserPassword. It
 * ignores a sender that is not a PasswordBox and a DataContext of another type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
    /// <summary>
    /// Interaction logic for ServiceWithDatabaseAndUserView.xaml
    /// </summary>
    public partial class ServiceWithDatabaseAndUserView : UserControl
    {
        public ServiceWithDatabaseAndUserView()
        {
            InitializeComponent();
        }

        private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            var passwordBox = sender as PasswordBox;
            if (passwordBox != null)
            {
                var vm = DataContext as ServiceWithDatabaseAndUserViewModel;
                if (vm != null)
                {
                    vm.ServiceUserPassword = passwordBox.Password;
                }
            }
        }
    }
}
