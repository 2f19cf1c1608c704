/*
 * Keeps an in-memory list of permission groups and passes permission definitions, grants and
 * revocations through to ISecurityService. RegisterGroup copies the persisted group's Id onto the
 * context before adding it, so lookup by id works only after registration. Each Register*
 * permission method first records the permission on the group context, then has the service ensure
 * it exists with its default.
 */
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security;

/// <summary>
/// Class wrapper, that responsible for storing groups, that were added by <see cref="SecurityServiceExtensions"/>, and ensuring existing definition of the permissions given.
/// </summary>
internal class SecurityInitializerWrapper : ISecurityWrapper
{
    private readonly ISecurityService securityService;
    /// <summary>
    /// Writes happen under updateLock. GetGroups and GetGroup read the list without taking it.
    /// </summary>
    private List<SecurityServiceGroupContext> registeredGroups = new();
    private object updateLock = new();

    public SecurityInitializerWrapper(ISecurityService securityService)
    {
        this.securityService = securityService ?? throw new ArgumentNullException(nameof(securityService));
    }

    public SecurityServiceGroupContext[] GetGroups() => registeredGroups.ToArray();

    /// <summary>
    /// Returns null when no registered group has that Id.
    /// </summary>
    public SecurityServiceGroupContext? GetGroup(long groupId) => registeredGroups.FirstOrDefault(gr => gr.Id == groupId);

    public void UnregisterGroup(SecurityServiceGroupContext group)
    {
        lock (updateLock)
        {
            // Matches by Guid rather than by instance or Id, so every entry with that Guid is
            // removed, duplicates included.
            registeredGroups.RemoveAll(gr => gr.Guid == group.Guid);
        }
    }

    public void RegisterGroup(SecurityServiceGroupContext group)
    {
        lock (updateLock)
        {
            // If the service call throws, the group is not added and keeps its previous Id.
            group.Id = securityService.GetOrCreatePermissionGroup(group).Id;
            registeredGroups.Add(group);
        }
    }

    public void RegisterDefaultSettings<T>(SecurityServiceSettingsContext permission, SecurityServiceGroupContext group, T value)
    {
        group.AddPermission(permission);

        securityService.EnsureSystemPermission(permission, value, group);
    }

    public void RegisterSecretPermission(SecurityServiceSettingsContext permission, SecurityServiceGroupContext group, string value)
    {
        group.AddPermission(permission);

        securityService.EnsureSecretPermission(permission, value, group);
    }

    public void RegisterDefaultPermission(SecurityServiceSettingsContext permission, SecurityServiceGroupContext group, params string[] sids)
    {
        group.AddPermission(permission);

        securityService.EnsureSubjectPermission(permission, group, sids);
    }

    public void RevokePermission(string permissionId, string sid)
    {
        securityService.Revoke(permissionId, sid);
    }

    public void GrantPermission(string permissionId, string sid)
    {
        securityService.Grant(permissionId, sid);
    }
}
