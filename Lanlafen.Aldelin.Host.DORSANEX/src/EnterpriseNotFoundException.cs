/*
 * Defines a not-found exception for a missing enterprise; its message is the localized
 * "enterpriseNotFound" resource text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class EnterpriseNotFoundException: BusinessObjectNotFoundException
    {

        #region Constructors

        public EnterpriseNotFoundException()
            : base(ResourceManager.GetString("enterpriseNotFound"))
        {

        }

        #endregion
    }
}
