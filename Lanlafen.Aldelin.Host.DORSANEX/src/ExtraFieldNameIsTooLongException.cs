/*
 * Defines a business exception for an extra field name that is too long.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class ExtraFieldNameIsTooLongException: BusinessException
    {

        #region Constructors

        /// <summary>
        /// Only the name's length goes into the message, not the name; a null fieldName throws
        /// here.
        /// </summary>
        public ExtraFieldNameIsTooLongException(string fieldName)
            : base(ResourceManager.GetString("extraFieldNameIsToo0Long", fieldName.Length))
        {

        }

        #endregion
    }
}
