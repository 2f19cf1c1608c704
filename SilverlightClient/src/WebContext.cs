namespace SilverlightClient
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using System.ServiceModel.DomainServices.Client.ApplicationServices;

    /// <summary>
    /// Provides Silverlight with access to authentication,
    /// user/role validation, and application settings.
    /// </summary>
    public sealed class WebContext : WebContextBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WebContext"/> class.
        /// </summary>
        public WebContext()
            : base()
        {
        }

        /// <summary>
        /// Gets the current <see cref="WebContext"/> instance.
        /// </summary>
        public new static WebContext Current
        {
            // Returns the single application-wide instance held by WebContextBase, cast to this
            // type.
            get
            {
                // Throws InvalidCastException if the current instance is some other WebContextBase
                // subclass.
                return (WebContext)WebContextBase.Current;
            }
        }
    }
}
