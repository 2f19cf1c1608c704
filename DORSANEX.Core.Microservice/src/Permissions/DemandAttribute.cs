using Microsoft.AspNetCore.Authorization;

namespace DORSANEX.Core.Microservice.Permissions;

/// <summary>
/// Requires the permission with the given key: the key names the authorization policy that
/// WithDorsanexAuthorization registers for it, and PermissionsFromControllersProvider reads it back.
/// </summary>
public class DemandAttribute : AuthorizeAttribute
{
    public DemandAttribute(string permissionKey) : base(permissionKey)
    {
    }
}
