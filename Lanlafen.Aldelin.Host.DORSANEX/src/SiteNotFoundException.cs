/*
 * Defines a not-found exception for a missing site, using the localized "siteNotFound" resource
 * text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class SiteNotFoundException: BusinessObjectNotFoundException
    {

        #region Constructors

        public SiteNotFoundException()
            : base(ResourceManager.GetString("siteNotFound"))
        {

        }

        #endregion
    }
}
