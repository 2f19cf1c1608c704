/*
 * Business exception that formats a resource name and numeric key into a fixed "not accessible"
 * message, with an optional inner exception for chaining.
 */
using System;
using DORSANEX.Core.Exceptions;

namespace DORSANEX.Messenger.Exceptions
{
    public class ResourceIsNotAccessibleException : BusinessException
    {
        private const string message = "Resource '{0} ({1})' is not accessible.";

        /// <summary>
        /// For example, ("Message", 5) yields "Resource 'Message (5)' is not accessible."
        /// </summary>
        public ResourceIsNotAccessibleException(string resourceName, long key) : base($"Resource '{resourceName} ({key})' is not accessible.")
        {
        }

        public ResourceIsNotAccessibleException(string resourceName, long key, Exception innerException) : base($"Resource '{resourceName} ({key})' is not accessible.", innerException)
        {
        }
    }
}
