using System;

namespace Lanlafen.Aldelin.Host.Security
{
    /// <summary>
    /// Using for create and get user token for access API
    /// </summary>
    public interface ITokenPermissionsService
    {
        /// <summary>
        /// Creates a new API Session permissions for a given user sid
        /// </summary>
        /// <param name="userSid">SID of the user</param>
        /// <param name="timeout">Session timeout</param>
        string Create(string userSid, TimeSpan timeout);

        /// <summary>
        /// Revokes session permissions by token
        /// </summary>
        /// <param name="apiToken">API session token</param>
        void Revoke(string apiToken);

        /// <summary>
        /// Mainly used in unit tests
        /// </summary>
        /// <param name="apiKey">API session token</param>
        bool HasTokenPermissions(string apiKey);

        /// <summary>
        /// Get user sid from x-api-key header
        /// </summary>
        /// <param name="key">x-api-key header value</param>
        string ExtractUserSidFromApiTokenHeader(string key);
    }
}
