/*
 * Defines a business exception for a duplicate extra field.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class ExtraFieldAlreadyExistsException: BusinessException
    {

        #region Constructors

        /// <summary>
        /// The field name and the owner name are inserted, in that order, into the
        /// "extraField0AlreadyExists" text.
        /// </summary>
        public ExtraFieldAlreadyExistsException(string fieldName, string ownerName)
            : base(ResourceManager.GetString("extraField0AlreadyExists", fieldName, ownerName))
        {
        }

        #endregion
    }
}
