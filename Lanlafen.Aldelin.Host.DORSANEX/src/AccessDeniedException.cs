/*
 * Defines a business exception for denied access, with the localized "accessDenied" resource text
 * as its message.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class AccessDeniedException: BusinessException
    {

        #region Constructors

        public AccessDeniedException()
            : base(ResourceManager.GetString("accessDenied"))
        {

        }

        #endregion
    }
}
