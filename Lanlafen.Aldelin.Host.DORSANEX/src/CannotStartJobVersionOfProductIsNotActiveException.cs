/*
 * Defines a business exception for starting a job whose product version is not active.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System;
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class CannotStartJobVersionOfProductIsNotActiveException : BusinessException
    {
        #region Constructors

        /// <summary>
        /// The product name and the nullable version number are inserted, in that order, into the
        /// localized resource text.
        /// </summary>
        public CannotStartJobVersionOfProductIsNotActiveException(String productName, Int32? versionOfProduct)
            : base(ResourceManager.GetString("cannotStartJobVersionOfProductIsNotActive", productName, versionOfProduct))
        {

        }

        #endregion
    }
}
