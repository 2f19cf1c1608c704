/*
 * Defines a business exception for duplicate reference book fields. The caller supplies the entire
 * message text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;

    public class FieldsOfReferenceBookMustBeUniqeException: BusinessException
    {
        #region Constructors

        public FieldsOfReferenceBookMustBeUniqeException(string message)
            : base(message)
        {
        }

        #endregion
    }
}
