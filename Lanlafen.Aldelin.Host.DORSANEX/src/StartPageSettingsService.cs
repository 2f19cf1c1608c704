/*
 * Reads and writes each user's start page choice (page type plus an optional dashboard) as at most
 * one StartPageSetting row per user. A null user SID means the calling user. Naming any other user
 * first requires the caller to hold a fixed permission. The Default page type is stored as the
 * absence of a row, so choosing Default deletes the row and Get returns null for it.
 */
using Microsoft.AspNetCore.Mvc;
using DORSANEX.Core.Security;
using DORSANEX.Core.DO.Context;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Contracts;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class StartPageSettingsService
{
    private readonly IUserStore userStore;
    private readonly IDatabaseContext dbContext;
    private readonly ISecurityWrapper securityWrapper;
    private readonly ICurrentUserProvider userProvider;
    private readonly ISecurityPermissionService securityPermissionService;

    /// <summary>
    /// Returns null when the user has no row, which is how the Default page type is kept.
    /// </summary>
    public StartPageSettingsModel Get(string userSid)
    {
        var currentUserSid = userProvider.GetCurrentUserSid();

        // The permission check runs against the caller's SID, not the target's; naming yourself
        // explicitly skips it.
        if (userSid != null && userSid != currentUserSid)
        {
            EnsureUserHasPermissions(currentUserSid);
        }

        if (userSid == null)
        {
            userSid = currentUserSid;
        }

        var starPageSettings =
            dbContext.Session.Query.All<StartPageSetting>().SingleOrDefault(x => x.User.SID == userSid);

        if (starPageSettings == null)
        {
            return null;
        }
        
        return new StartPageSettingsModel
        {
            PageType = starPageSettings.PageType,
            DashboardId = starPageSettings.Dashboard?.Id
        };
    }

    /// <summary>
    /// Id is the enum's numeric value and Enum repeats its member name, so clients can match on
    /// either one.
    /// </summary>
    private static SelectItem<long>[] PageTypeItems()
    {
        return new SelectItem<long>[]
        {
            new SelectItem<long>
            {
                Id = Convert.ToInt64(PageType.Default),
                Name = PageType.Default.GetName(),
                Enum = "Default"
            },
            new SelectItem<long>
            {
                Id = Convert.ToInt64(PageType.Jobs),
                Name = PageType.Jobs.GetName(),
                Enum = "Jobs"
            },
            new SelectItem<long>
            {
                Id = Convert.ToInt64(PageType.Dashboard),
                Name = PageType.Dashboard.GetName(),
                Enum = "Dashboard"
            },
            new SelectItem<long>
            {
                Id = Convert.ToInt64(PageType.Operator),
                Name = PageType.Operator.GetName(),
                Enum = "Operator"
            },
            new SelectItem<long>
            {
                Id = Convert.ToInt64(PageType.Foreman),
                Name = PageType.Foreman.GetName(),
                Enum = "Foreman"
            },
            new SelectItem<long>
            {
                Id = Convert.ToInt64(PageType.Maintenance),
                Name = PageType.Maintenance.GetName(),
                Enum = "Maintenance"
            }
        };
    }

    /// <summary>
    /// The userSid only gates the permission check; every caller gets the same fixed list.
    /// </summary>
    public IReadOnlyCollection<SelectItem<long>> GetPageTypes(string userSid)
    {
        var currentUserSid = userProvider.GetCurrentUserSid();

        if (userSid != null && userSid != currentUserSid)
        {
            EnsureUserHasPermissions(currentUserSid);
        }

        return PageTypeItems();
    }


    /// <summary>
    /// Resolves the target user the same way Get does, then writes through InternalSave.
    /// </summary>
    public StartPageSettingsModel Save([FromBody]UserStartPageSettingsModel model)
    {
        var userSid = model.UserSid;
        var currentUserSid = userProvider.GetCurrentUserSid();
        
        if (userSid != null && userSid != currentUserSid)
        {
            EnsureUserHasPermissions(currentUserSid);
        }

        if (userSid == null)
        {
            userSid = currentUserSid;
        }
        
        return InternalSave(userSid, model.Settings);
    }

    /// <summary>
    /// Entries with a null or empty UserSid are skipped; every other entry is saved independently,
    /// in array order.
    /// </summary>
    public void BulkSave([FromBody] UserStartPageSettingsModel[] models)
    {
        foreach (var model in models)
        {
            if (!string.IsNullOrEmpty(model.UserSid))
            {
                InternalSave(model.UserSid, model.Settings);
            }
        }
    }

    /// <summary>
    /// Looks the user up by SID, then deletes, creates or updates that user's single row, and
    /// returns the input model.
    /// </summary>
    private StartPageSettingsModel InternalSave(string userSid, StartPageSettingsModel model)
    {
        var user = userStore.GetUserBySid<User>(userSid);        
        var starPageSettings =
            dbContext.Session.Query.All<StartPageSetting>().SingleOrDefault(x => x.User == user);

        // Default deletes any existing row and returns a model holding only PageType, so a
        // DashboardId that was sent is dropped.
        if (model.PageType == PageType.Default)
        {
            starPageSettings?.Remove();
            return new StartPageSettingsModel {PageType = model.PageType};
        }

        if (starPageSettings == null)
        {
            starPageSettings = new StartPageSetting
            {
                User = user
            };
        }

        starPageSettings.PageType = model.PageType;

        // A dashboard is linked only for the Dashboard page type. An id that matches no dashboard
        // leaves the link null, and switching to any other type clears it.
        starPageSettings.Dashboard =
            model.PageType == PageType.Dashboard
                ? dbContext.Session.Query.All<Dashboard>().SingleOrDefault(dashboard => dashboard.Id == model.DashboardId)
                : null;
        
        return model;
    }

    /// <summary>
    /// The same permission identifier is used for the check and for the name shown in the
    /// exception.
    /// </summary>
    private void EnsureUserHasPermissions(string userSid)
    {
        if (!securityPermissionService.IsSubjectHasPermission(userSid, "0649E601-2AB2-44F9-A325-B5677C13852A"))
        {
            throw new InsufficientPermissionsException(securityWrapper.GetPermissionName("0649E601-2AB2-44F9-A325-B5677C13852A"));
        }
    }

    public StartPageSettingsService(IUserStore userStore, IDatabaseContext dbContext, ISecurityWrapper securityWrapper,
        ICurrentUserProvider userProvider, ISecurityPermissionService securityPermissionService)
    {
        this.userStore = userStore;
        this.dbContext = dbContext;
        this.securityWrapper = securityWrapper;
        this.userProvider = userProvider;
        this.securityPermissionService = securityPermissionService;
    }
}
