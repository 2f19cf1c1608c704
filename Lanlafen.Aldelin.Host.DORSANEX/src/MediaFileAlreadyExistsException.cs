/*
 * Defines a business exception for a media file that already exists.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System;
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class MediaFileAlreadyExistsException: BusinessException
    {

        #region Constructors

        public MediaFileAlreadyExistsException(string fileName)
            : base(ResourceManager.GetString("mediaFile0AlreadyExists", fileName))
        { }

        /// <summary>
        /// This overload passes the given string straight through as the message, together with the
        /// inner exception, without a resource lookup.
        /// </summary>
        public MediaFileAlreadyExistsException(string fileName, Exception innerException)
            : base(fileName, innerException)
        { }

        #endregion
    }
}
