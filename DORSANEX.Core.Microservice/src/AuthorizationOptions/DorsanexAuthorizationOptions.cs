/*
 * Holds the permissions this service knows, keyed by permission key with a value that is
 * translated for display.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DORSANEX.Core.Microservice.AuthorizationOptions
{
    public class DorsanexAuthorizationOptions
    {
        public IReadOnlyDictionary<string, string> AvailablePermissions { get; }

        public DorsanexAuthorizationOptions(IDictionary<string, string> availablePermissions)
        {
            // ReadOnlyDictionary wraps the given dictionary without copying it, so later changes
            // to that dictionary show through; a null dictionary makes the wrapper's constructor
            // throw.
            AvailablePermissions = new ReadOnlyDictionary<string, string>(availablePermissions)
                               ?? throw new ArgumentNullException(nameof(availablePermissions));
        }
    }
}
