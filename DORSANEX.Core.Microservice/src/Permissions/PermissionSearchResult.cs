/*
 * An immutable pairing of a permission key with the location where it was found, compared by
 * value. The constructor rejects null or empty parts, Equals compares both strings ordinally, and
 * GetHashCode mixes the same two strings, so equal instances hash alike and work as dictionary or
 * set keys.
 */
using System;
using System.Collections.Generic;

namespace DORSANEX.Core.Microservice.Permissions;

public class PermissionSearchResult
{
    public string PermissionKey { get; }
    
    public string PermissionLocation { get; }

    public PermissionSearchResult(string permissionKey, string permissionLocation)
    {
        // An empty string is rejected the same way as null, and both throw ArgumentNullException
        // rather than ArgumentException.
        PermissionKey = !string.IsNullOrEmpty(permissionKey) ? 
            permissionKey : 
            throw new ArgumentNullException(nameof(permissionKey));

        PermissionLocation = !string.IsNullOrEmpty(permissionLocation) ? 
            permissionLocation : 
            throw new ArgumentNullException(nameof(permissionLocation));
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        
        if (ReferenceEquals(this, obj))
            return true;
        
        return obj is PermissionSearchResult result
               && string.Equals(PermissionLocation, result.PermissionLocation, StringComparison.Ordinal)
               && string.Equals(PermissionKey, result.PermissionKey, StringComparison.Ordinal);
    }

    public override int GetHashCode()
    {
        // The key hash is multiplied and then the location hash is added, so the result depends on
        // order: swapping key and location usually gives a different hash even though the same two
        // strings are used.
        var result = 1133142578;
        result = result * -1521134295 + EqualityComparer<string>.Default.GetHashCode(PermissionKey);
        result = result * -1521134295 + EqualityComparer<string>.Default.GetHashCode(PermissionLocation);
        return result;
    }

    public override string ToString()
    {
        return "Search result: " + PermissionKey + " at " + PermissionLocation;
    }
}
