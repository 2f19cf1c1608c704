/*
 * Gives the Page typed access to the current grid selections and the bound customer list, and
 * switches the Save button and error panel on or off.
 */
using SilverlightClient.Service;

namespace SilverlightClient
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    public partial class Page : UserControl
    {
        private Customer SelectedCustomer
        {
            get
            {
                // Null when nothing is selected.
                return customersGrid.SelectedItem as Customer;
            }
        }

        private Order SelectedOrder
        {
            get
            {
                return ordersGrid.SelectedItem as Order;
            }
        }

        private List<Customer> Customers
        {
            get
            {
                // Null until OnCustomersLoad binds a List<Customer>; AddNewCustomer checks for
                // this.
                return customersGrid.ItemsSource as List<Customer>;
            }
        }

        public Page()
        {
            this.InitializeComponent();
            // The edit buttons stay disabled until OnCustomersLoad enables them after data
            // arrives.
            NewCustomerButton.IsEnabled = false;
            NewOrderButton.IsEnabled = false;
            DeleteCustomerButton.IsEnabled = false;
            DeleteOrderButton.IsEnabled = false;
        }

        private void EnableSaveChanges()
        {
            this.SaveButton.IsEnabled = true;
            // A new edit hides the message from an earlier failed save.
            this.ExceptionPanel.Visibility = Visibility.Collapsed;
            this.ExceptionMessageBox.Text = string.Empty;
        }

        private void DisableSaveChanges()
        {
            this.SaveButton.IsEnabled = false;
        }
    }
}
