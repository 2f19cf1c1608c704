/*
 * Code-behind for the VNC settings page. Because PasswordBox.Password is not bindable in WPF, the
 * PasswordChanged handler pushes each new password into the view model's VncUserPassword. It
 * ignores the event when the DataContext is another type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
    /// <summary>
    /// Interaction logic for VncConfigView.xaml
    /// </summary>
    public partial class VncConfigView : UserControl
    {
        public VncConfigView()
        {
            InitializeComponent();
        }

        private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            if (passwordBox != null)
            {
                VncConfigViewModel vm = DataContext as VncConfigViewModel;
                if (vm != null)
                {
                    vm.VncUserPassword = passwordBox.Password;
                }
            }
        }
    }
}
