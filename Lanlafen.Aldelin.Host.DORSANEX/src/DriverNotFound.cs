/*
 * Defines a business exception for a missing driver. Callers supply the full message and may also
 * supply an inner exception that keeps the underlying cause.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System;
    using global::DORSANEX.Core.Exceptions;

    public class DriverNotFound: BusinessException
    {
        #region Constructors

        public DriverNotFound(string message)
            : base(message)
        {
        }

        public DriverNotFound(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        #endregion
    }
}
