/*
 * Defines exceptions for missing rights to a site. The overloads format one resource key with a
 * name, an id, or no value.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    /// <summary>
    /// Inheriting the not-found exception groups it with the lookup failures.
    /// </summary>
    public class HasNoRightsForSite: BusinessObjectNotFoundException
    {

        #region Constructors

        public HasNoRightsForSite(string name)
            : base(ResourceManager.GetString("hasNoRightsForSiteX", name))
        {

        }

        public HasNoRightsForSite(long id)
            : base(ResourceManager.GetString("hasNoRightsForSiteX", id))
        {

        }

        public HasNoRightsForSite()
            : base(ResourceManager.GetString("hasNoRightsForSiteX"))
        {

        }

        #endregion
    }
}
