/*
 * Defines a business exception for an unavailable microservice, with an optional inner exception.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System;
    using global::DORSANEX.Core.Exceptions;
    using Lanlafen.Aldelin.Host.Base;

    public class MicroserviceIsUnavailableException : BusinessException
    {
        #region Methods

        /// <summary>
        /// It is static because constructor initializers can call only static members; both
        /// constructors call it to share one localized message.
        /// </summary>
        private static string GetMessage()
        {
            return ResourceManager.GetString("microserviceIsUnavailable");
        }

        #endregion

        #region Constructors

        public MicroserviceIsUnavailableException() : base(GetMessage())
        {
            
        }

        /// <summary>
        /// Keeps the original failure as the inner exception beneath the same localized message.
        /// </summary>
        public MicroserviceIsUnavailableException(Exception exception) : base(GetMessage(), exception)
        {
            
        }

        #endregion
    }
}
