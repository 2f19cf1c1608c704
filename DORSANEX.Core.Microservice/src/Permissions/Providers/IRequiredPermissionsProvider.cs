/*
 * Finds required permissions, returned as a sequence of PermissionSearchResult items.
 */
using System.Collections.Generic;

namespace DORSANEX.Core.Microservice.Permissions.Providers;

public interface IRequiredPermissionsProvider
{
    IEnumerable<PermissionSearchResult> FindRequiredPermissions();
}
