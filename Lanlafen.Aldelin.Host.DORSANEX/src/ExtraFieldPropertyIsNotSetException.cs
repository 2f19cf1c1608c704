/*
 * Defines a business exception for an empty extra field property; the property name fills the
 * localized message placeholder.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class ExtraFieldPropertyIsNotSetException: BusinessException
    {

        #region Constructors

        public ExtraFieldPropertyIsNotSetException(string property)
            : base(ResourceManager.GetString("extraFieldProperty0IsEmpty", property))
        {
        }

        #endregion
    }
}
