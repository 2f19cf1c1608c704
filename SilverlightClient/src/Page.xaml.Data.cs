/*
 * Loads customers with their orders from a data service and records the user's edits in one shared
 * context until Save sends them. ReloadData replaces that context and starts an async query,
 * filtered by a name prefix when searching. OnCustomersLoad then binds the result, restores the
 * selected row and enables the edit buttons. The add and delete helpers change both the context's
 * tracked entities and links and the bound lists, then rebind the grids, and each edit enables
 * Save. OnChangesSaved either reloads or shows the error panel.
 */
namespace SilverlightClient
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    using SilverlightClient.Service;

    public partial class Page : UserControl
    {
        private const string ServiceAddress = "Data.svc";

        /// <summary>
        /// Shared by every Page and replaced on each reload, so unsaved changes tracked by the
        /// previous context are dropped.
        /// </summary>
        private static SilverlightClient.Service.DataContext context;

        private void OnCustomersLoad(IAsyncResult asyncResult)
        {
            // The index is read before rebinding, so after a reload the same row position is
            // reselected, which may now hold a different customer.
            int selectedCustomerIndex = this.customersGrid.SelectedIndex;
            IEnumerable<Customer> customers = context.EndExecute<Customer>(asyncResult);
            // Made into a List because the Customers property casts ItemsSource to List<Customer>,
            // and AddNewCustomer adds to that list.
            this.customersGrid.ItemsSource = customers.ToList();
            this.customersGrid.SelectedIndex = selectedCustomerIndex;

            //rebind orders
            this.RebindOrders();

            this.DisableSaveChanges();
            NewCustomerButton.IsEnabled = true;
            NewOrderButton.IsEnabled = true;
            DeleteCustomerButton.IsEnabled = true;
            DeleteOrderButton.IsEnabled = true;
        }

        private void OnChangesSaved(IAsyncResult asyncResult)
        {
            try
            {
                context.EndSaveChanges(asyncResult);
                // Saving succeeded, so the old context is discarded and the data is read again
                // from the service.
                this.ReloadData(false);
                this.DisableSaveChanges();
                this.ExceptionPanel.Visibility = Visibility.Collapsed;
                this.ExceptionMessageBox.Text = string.Empty;
            }

            catch (Exception e)
            {
                // The inner exception's message is shown when there is one.
                this.ExceptionMessageBox.Text = "ERROR:" + Environment.NewLine + (e.InnerException ?? e).Message;
                this.ExceptionPanel.Visibility = Visibility.Visible;
            }
        }

        private void ReloadData(bool isSearchEnable)
        {
            this.ExceptionPanel.Visibility = Visibility.Collapsed;
            this.ExceptionMessageBox.Text = string.Empty;
            context = new SilverlightClient.Service.DataContext(new Uri(ServiceAddress, UriKind.Relative));
            // Batch sends all pending changes in one request.
            context.SaveChangesDefaultOptions = System.Data.Services.Client.SaveChangesOptions.Batch;
            // Expanding Orders and Orders/Customer loads each customer's orders and each order's
            // back-reference in the same response. RebindOrders and DeleteOrder use them.
            System.Data.Services.Client.DataServiceQuery<Customer> query = context.CreateQuery<Customer>("Customers").Expand("Orders").Expand("Orders/Customer");
            if (isSearchEnable && !string.IsNullOrEmpty(this.SearchTextEdit.Text))
            {
                // Example: with "Jo" typed and Search clicked, only customers whose Name starts
                // with "Jo" are requested. Empty text or Reload requests all customers.
                query = query.Where(customer => customer.Name.StartsWith(this.SearchTextEdit.Text)) as System.Data.Services.Client.DataServiceQuery<Customer>;
            }

            context.BeginExecute<Customer>(query.RequestUri, this.OnCustomersLoad, context);
        }

        private void RebindOrders()
        {
            // Cleared first, so the grid empties when no customer is selected.
            this.ordersGrid.ItemsSource = null;
            if (this.SelectedCustomer != null)
                this.ordersGrid.ItemsSource = this.SelectedCustomer.Orders.ToList();
        }

        private void RebindCustomers()
        {
            List<Customer> customers = this.Customers;
            // Nulling first makes the grid refresh: the same List instance, which raises no change
            // notifications, is assigned again.
            this.customersGrid.ItemsSource = null;
            this.customersGrid.ItemsSource = customers;
        }

        private void AddNewCustomer()
        {
            // Nothing has loaded yet, so there is no list to add to.
            if (this.Customers == null)
                return;
            var newItem = new Customer();
            context.AddToCustomers(newItem);
            this.Customers.Add(newItem);
            this.RebindCustomers();
            this.customersGrid.SelectedItem = newItem;
        }

        private void DeleteCustomer(Customer customer)
        {
            // Each order's links are undone and the order is deleted before the customer, so the
            // batch holds no order still linked to the deleted customer.
            foreach (var order in customer.Orders)
            {
                context.DetachLink(order, "Customer", this.SelectedCustomer);
                context.DeleteLink(this.SelectedCustomer, "Orders", order);
                context.DeleteObject(order);
            }
            context.DeleteObject(this.SelectedCustomer);
            this.Customers.Remove(this.SelectedCustomer);
            this.RebindCustomers();
            this.RebindOrders();
        }

        private void AddNewOrder()
        {
            if (this.SelectedCustomer == null)
                return;
            var newItem = new Order() { Customer = this.SelectedCustomer };
            context.AddToOrders(newItem);
            // Both directions of the relationship are registered, to match the local Orders.Add
            // below.
            context.SetLink(newItem, "Customer", newItem.Customer);
            context.AddLink(newItem.Customer, "Orders", newItem);
            this.SelectedCustomer.Orders.Add(newItem);
            this.RebindOrders();
            this.ordersGrid.SelectedItem = newItem;
        }

        private void DeleteOrder(Order order)
        {
            // Undoes both link directions before deleting, as AddNewOrder set them. It then
            // removes the order from the local collection so the grid stops showing it.
            context.DetachLink(order, "Customer", order.Customer);
            context.DeleteLink(order.Customer, "Orders", order);
            context.DeleteObject(order);
            order.Customer.Orders.Remove(order);
            this.RebindOrders();
        }

        private void ReloadButton_Click(object sender, RoutedEventArgs e)
        {
            this.ReloadData(false);
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            context.BeginSaveChanges(this.OnChangesSaved, context);
        }

        private void CustomersGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.RebindOrders();
        }

        private void Grid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // The row's entity is marked modified as soon as editing starts, so Save sends it. A
            // cancelled edit still leaves it marked.
            var item = e.Row.DataContext;
            if (null != item)
            {
                context.UpdateObject(item);
                this.EnableSaveChanges();
            }
        }

        private void NewCustomerButton_Click(object sender, RoutedEventArgs e)
        {
            this.AddNewCustomer();
            this.EnableSaveChanges();
        }

        private void DeleteCustomerButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.SelectedCustomer != null)
            {
                this.DeleteCustomer(this.SelectedCustomer);
                this.EnableSaveChanges();
            }
        }

        private void NewOrderButton_Click(object sender, RoutedEventArgs e)
        {
            this.AddNewOrder();
            this.EnableSaveChanges();
        }

        private void DeleteOrderButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.SelectedOrder != null)
            {
                this.DeleteOrder(this.SelectedOrder);
                this.EnableSaveChanges();
            }
        }

        private void SearchCustomerButton_Click(object sender, RoutedEventArgs e)
        {
            this.ReloadData(true);
        }
    }
}
