/*
 * Defines a business exception for a personnel number that is already in use; the number fills the
 * localized message.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class NotUniquePersonalNumberException: BusinessException
    {

        #region Constructors

        public NotUniquePersonalNumberException(string personnelNumber)
            : base(ResourceManager.GetString("pesonnelNumberXIsNotUnique", personnelNumber))
        {

        }

        #endregion
    }
}
