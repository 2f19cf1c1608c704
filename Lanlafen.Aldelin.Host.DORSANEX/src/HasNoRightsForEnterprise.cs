/*
 * Defines exceptions for missing rights to an enterprise. The overloads format one resource key
 * with a name, an id, or no value.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    /// <summary>
    /// The not-found base class means code catching BusinessObjectNotFoundException also handles
    /// these.
    /// </summary>
    public class HasNoRightsForEnterprise: BusinessObjectNotFoundException
    {

        #region Constructors

        public HasNoRightsForEnterprise(string name)
            : base(ResourceManager.GetString("hasNoRightsForEnterpriseX", name))
        {

        }

        public HasNoRightsForEnterprise(long id)
            : base(ResourceManager.GetString("hasNoRightsForEnterpriseX", id))
        {

        }

        public HasNoRightsForEnterprise()
            : base(ResourceManager.GetString("hasNoRightsForEnterpriseX"))
        {

        }

        #endregion
    }
}
