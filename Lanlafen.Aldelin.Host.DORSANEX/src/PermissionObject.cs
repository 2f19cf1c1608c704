/*
 * Copies a permission's Id, PID and Name into a flat object; Create returns null for a null
 * permission instead of an empty object.
 */
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal class PermissionObject
    {
        public long Id { get; init; }

        public string PID { get; init; }

        public string Name { get; init; }

        public static PermissionObject Create(PermissionBase permission)
            => permission != null
                ? new PermissionObject()
                {
                    Id = permission.Id,
                    PID = permission.PID,
                    Name = permission.Name,
                }
                : null;
    }
}
