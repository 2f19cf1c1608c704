/*
 * Exception for a response without a needed header, naming that header.
 */
using System;

namespace DORSANEX.Core.Microservice.Exceptions
{
    public class MissingResponseHeaderException : Exception
    {
        /// <summary>
        /// For example, ("Unable to retrieve cookies", "Set-Cookie") gives "Unable to retrieve
        /// cookies. Response is missing header 'Set-Cookie'".
        /// </summary>
        public MissingResponseHeaderException(string message, string header) : base(message + ". Response is missing header '" + header + "'")
        {
        }
    }
}
