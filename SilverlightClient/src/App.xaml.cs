/*
 * Hosts the client: the constructor hooks the startup, exit and unhandled-error handlers and then
 * loads the XAML once, and startup shows a Page as the root visual. When no debugger is attached,
 * an unhandled error is marked handled and raised again as a script error in the browser page that
 * hosts the plug-in.
 */
namespace SilverlightClient
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Browser;

    public class App : Application
    {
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/SilverlightClient;component/App.xaml", System.UriKind.Relative));
        }

        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += Application_UnhandledException;

            this.InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new Page();
        }

        private void Application_Exit(object sender, EventArgs e)
        {
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // With a debugger attached, the exception stays unhandled so the debugger can break on
            // it.
            if (!Debugger.IsAttached)
            {
                e.Handled = true;
                // Reporting is queued on the UI dispatcher because it touches the browser page.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { this.ReportErrorToDOM(e); });
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes become single quotes and CRLF becomes the two characters \n, so
                // the text cannot end the script's string literal early; a lone \r or \n is left
                // as it is.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n");

                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight 2 Application " + errorMsg + "\");");
            }
            catch (System.Exception)
            {
            }
        }
    }
}
