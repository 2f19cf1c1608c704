/*
 * Exception listing each required permission that is not configured, with the places that required
 * it.
 */
using DORSANEX.Core.Microservice.Descriptors;
using DORSANEX.Core.Microservice.Permissions;
using System;
using System.Linq;

namespace DORSANEX.Core.Microservice.Exceptions
{
    public class MissingRequiredPermissionsException : Exception
    {
        public MissingRequiredPermissionsException(PermissionSearchResult[] searchResults)
            : base(buildMessage(searchResults))
        {
        }

        private static string buildMessage(PermissionSearchResult[] searchResults)
        {
            // Each line reads, for example, "Permission 'X' was requested by actions ['A', 'B']";
            // the lines are joined with ". ".
            var messageLines = searchResults.Select(x => $"Permission '{x.PermissionKey}' was requested by actions [{x.PermissionLocation}]");
            return "Unregistered permissions discovered (premissions are case sensitive). " + string.Join(". ", messageLines);
        }
    }
}
