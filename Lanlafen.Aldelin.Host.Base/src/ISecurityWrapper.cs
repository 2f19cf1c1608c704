/*
 * Contract for managing security groups, their default settings and permissions, and the granting
 * or revoking of a permission for a single sid.
 */
namespace Lanlafen.Aldelin.Host.Base
{
    /// <summary>  Обертка для класса <see cref="Microservices.Security.Services.SecurityService"/>  </summary>
    public interface ISecurityWrapper
    {
        SecurityServiceGroupContext[] GetGroups();

        SecurityServiceGroupContext GetGroup(long groupId);

        void UnregisterGroup(SecurityServiceGroupContext group);

        void RegisterGroup(SecurityServiceGroupContext group);

        /// <summary>
        /// The generic value lets a default setting of any type be registered for a permission
        /// within a group.
        /// </summary>
        void RegisterDefaultSettings<T>(SecurityServiceSettingsContext permission, SecurityServiceGroupContext group, T value);

        void RegisterSecretPermission(SecurityServiceSettingsContext permission, SecurityServiceGroupContext group, string value);

        /// <summary>
        /// Registers a default permission in the group for each of the listed sids.
        /// </summary>
        void RegisterDefaultPermission(SecurityServiceSettingsContext permission, SecurityServiceGroupContext group, string[] sids);

        void GrantPermission(string permissionId, string sid);

        void RevokePermission(string permissionId, string sid);
    }
}
