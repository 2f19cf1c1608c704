using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public partial class RemoveLoginPermissionsInitializer
{
  /// <summary>
  /// Removes the allow-login and deny-login permissions, once their users have been deactivated; the removal
  /// takes the permission's subject links with it.
  /// </summary>
  private void RemoveObsoleteLoginPermissions()
  {
    var permissions = Query.All<SubjectPermission>()
      .Where(permission => permission.PID == AllowLoginPermissionId || permission.PID == DenyLoginPermissionId)
      .ToArray();
    foreach (var permission in permissions)
    {
      permission.Remove();
    }
    if (permissions.Length > 0)
    {
      logger.LogInformation("Removed {@Removed} obsolete login permissions", permissions.Length);
    }
  }
}
