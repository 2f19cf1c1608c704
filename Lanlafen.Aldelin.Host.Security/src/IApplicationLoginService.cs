using System;
using System.Collections.Generic;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security;

public interface IApplicationLoginService
{
    /// <summary>
    /// Builds new security token for application.
    /// </summary>
    /// <param name="applicationId">ID of <see cref="ApplicationLogin"/>.</param>
    /// <returns>New token.</returns>
    Guid BuildNewSecurityTokenForApplication(long applicationId);

    /// <summary>
    /// Deletes application login.
    /// </summary>
    /// <param name="applicationId">ID of <see cref="ApplicationLogin"/>.</param>
    void DeleteLoginForApplication(long applicationId);

    /// <summary>
    /// Gets user for application login by application security token.
    /// </summary>
    /// <param name="token">Application security token.</param>
    /// <returns><see cref="UserInfo"/> of front office user for this application.</returns>
    UserInfo GetUserByApplicationSecurityToken(Guid token);

    /// <summary>
    /// Updates permissions for application.
    /// </summary>
    /// <param name="applicationId">ID of <see cref="ApplicationLogin"/>.</param>
    /// <param name="displayName">New dispay name.</param>
    /// <param name="permissions">Collection of <see cref="ApplicationPermissionDescriptor">permissions</see>.</param>
    void UpdateApplicationPermissions(
        long                               applicationId,
        string                             displayName,
        IEnumerable<ApplicationPermissionDescriptor> permissions);

    /// <summary>
    /// Adds a login for the application described.
    /// </summary>
    void AddApplicationLogin(ApplicationDescriptor applicationDescriptor);

    void UpdateLoginForApplication(ApplicationDescriptor applicationDescriptor);

    /// <summary>
    /// Hides the permissions of the application with this GUID.
    /// </summary>
    void HideApplicationPermissions(Guid applicationGuid);

}
