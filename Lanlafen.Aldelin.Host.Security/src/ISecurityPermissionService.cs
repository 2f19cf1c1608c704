using DORSANEX.Core.DO;
using Microsoft.AspNetCore.Http;

namespace Lanlafen.Aldelin.Host.Security
{
    /// <summary>
    /// Provides configuration of the subject permissions
    /// </summary>
    public interface ISecurityPermissionService
    {
        /// <summary>
        /// Clears cache of subject permissions.
        /// </summary>
        void ClearCache();

        /// <summary>
        /// Clears cache of subject permissions for the user by SID.
        /// </summary>
        /// <param name="userSid">User SID to clear cache.</param>
        void ClearCacheForUser(string userSid);

        /// <summary>
        /// Determines whether the subject has the permission.
        /// Permissions of the groups the subject included in, will be checked also.
        /// </summary>
        /// <param name="userSid">SID of the subject (user or group).</param>
        /// <param name="pid">Identifier of the permission.</param>
        bool IsSubjectHasPermission(string userSid, string pid);

        /// <summary>
        /// Determines whether the subject can fulfill the operation checking permissions on action and controller in HTTP context.
        /// </summary>
        /// <param name="context">HttpContext to validate permissions.</param>
        /// <param name="pid">Identifier of the permission.</param>
        bool IsSubjectHasPermission(HttpContext context, string pid);
    }
}
