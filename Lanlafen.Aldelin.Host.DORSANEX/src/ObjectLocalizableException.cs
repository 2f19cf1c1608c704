/*
 * Defines an abstract base for business exceptions tied to an ORM object key.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Orm;

    public abstract class ObjectLocalizableException: BusinessException
    {

        #region Properties

        /// <summary>
        /// Each subclass builds its message from the text supplied for the object.
        /// </summary>
        public abstract string GetMessage(string titledObjectText);

        public Key ObjectKey { get; protected set; }

        #endregion

        #region Constructors

        protected ObjectLocalizableException(Key objectKey)
        {
            ObjectKey = objectKey;
        }

        /// <summary>
        /// This constructor leaves ObjectKey unset until a subclass assigns it through the
        /// protected setter.
        /// </summary>
        protected ObjectLocalizableException()
        {

        }

        #endregion
    }
}
