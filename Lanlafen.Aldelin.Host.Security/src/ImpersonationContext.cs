/*
 * Binds a user to an ORM session and switches localization to that user's culture for as long as
 * the context lives. It is stored as a session extension, and the permission filter reads it back
 * to find the current SID.
 */
using System;
using Lanlafen.Orm;
using Microsoft.Extensions.DependencyInjection;
using DORSANEX.Core.Localization;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security;

/// <summary>
/// Represents the context for impersonating a user within a session.
/// </summary>
public sealed class ImpersonationContext : SessionBound, IDisposable
{
    private readonly UserInfo userInfo;
    private readonly LocalizationScope localizationScope;

    public long UserId => userInfo.Id;
    public string UserSID => userInfo.SID;

    public void Dispose()
    {
        localizationScope.Dispose();
    }

    public ImpersonationContext(Session session, UserInfo userInfo, System.Globalization.CultureInfo culture = null) : base(session)
    {
        ArgumentNullException.ThrowIfNull(userInfo, "userInfo");

        // Validation runs before any field is set, so a deactivated or deleted user never gets a
        // context or a localization scope.
        if (userInfo.Deactivated)
        {
            throw new System.InvalidOperationException("Can't impersonate session under deactivated user.");
        }
        if (userInfo.Deleted)
        {
            throw new System.InvalidOperationException("Can't impersonate session under deleted user.");
        }

        this.userInfo = userInfo;
        
        // An explicit culture argument wins. Otherwise the system user gets the system culture,
        // and any other user gets the culture for their Language.
        localizationScope = new LocalizationScope(
            () => culture
                ?? (userInfo.SID == User.SystemUser
                    ? LocalizationManager.SystemCulture
                    : LocalizationManager.GetCultureInfo(userInfo.Language)));
    }
}
