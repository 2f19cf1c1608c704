/*
 * Loads Page.xaml and assigns each named element to its field with FindName. The fields stay null
 * until InitializeComponent runs, which is why the Page constructor calls it first.
 */
namespace SilverlightClient
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    using SilverlightClient.Service;

    public partial class Page : UserControl
    {
        internal Grid LayoutRoot;

        internal Button ReloadButton;

        internal Button SaveButton;

        internal Button NewCustomerButton;

        internal Button DeleteCustomerButton;

        internal TextBox SearchTextEdit;

        internal Button SearchCustomerButton;

        internal DataGrid customersGrid;

        internal Button NewOrderButton;

        internal Button DeleteOrderButton;

        internal DataGrid ordersGrid;

        internal ScrollViewer ExceptionPanel;

        internal TextBlock ExceptionMessageBox;

        /// <summary>
        /// Set on the first call, so the XAML is never loaded twice.
        /// </summary>
        private bool _contentLoaded;

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }

            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/SilverlightClient;component/Page.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((Grid)(this.FindName("LayoutRoot")));
            this.ReloadButton = ((Button)(this.FindName("ReloadButton")));
            this.SaveButton = ((Button)(this.FindName("SaveButton")));
            this.NewCustomerButton = ((Button)(this.FindName("NewCustomerButton")));
            this.DeleteCustomerButton = ((Button)(this.FindName("DeleteCustomerButton")));
            this.SearchTextEdit = ((TextBox)(this.FindName("SearchTextEdit")));
            this.SearchCustomerButton = ((Button)(this.FindName("SearchCustomerButton")));
            this.customersGrid = ((DataGrid)(this.FindName("customersGrid")));
            this.NewOrderButton = ((Button)(this.FindName("NewOrderButton")));
            this.DeleteOrderButton = ((Button)(this.FindName("DeleteOrderButton")));
            this.ordersGrid = ((DataGrid)(this.FindName("ordersGrid")));
            this.ExceptionPanel = ((ScrollViewer)(this.FindName("ExceptionPanel")));
            this.ExceptionMessageBox = ((TextBlock)(this.FindName("ExceptionMessageBox")));
        }
    }
}
