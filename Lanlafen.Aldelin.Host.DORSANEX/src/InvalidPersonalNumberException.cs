/*
 * Defines a business exception for an invalid personal number value, using the localized
 * "invalidPersonalNumberValue" text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class InvalidPersonalNumberException: BusinessException
    {

        #region Constructors

        public InvalidPersonalNumberException()
            : base(ResourceManager.GetString("invalidPersonalNumberValue"))
        {

        }

        #endregion
    }
}
