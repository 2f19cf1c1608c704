/*
 * Reads, lists and stores a user's start page choice. Every public entry point resolves the target
 * user the same way: a null SID means the caller, and naming any other user requires the caller to
 * hold the EditUser permission. GetPageTypes offers the fixed page types minus those the target
 * user cannot use. Save and BulkSave funnel into InternalSave, which deletes the stored setting
 * for the default page type and otherwise creates or updates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Security;
using Microsoft.AspNetCore.Mvc;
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
    private readonly IEquipmentStaffService equipmentStaffService;

    public StartPageSettingsModel Get(string userSid)
    {
        var currentUserSid = userProvider.GetCurrentUserSid();

        // The permission check runs against the caller, not the target user, and happens before a
        // null SID is replaced.
        if (userSid != null && userSid != currentUserSid)
        {
            EnsureUserHasPermissions(currentUserSid);
        }

        if (userSid == null)
        {
            userSid = currentUserSid;
        }

        // SingleOrDefault returns null when the user has no setting and throws if there are
        // several.
        var settings = dbContext.Session.Query.All<StartPageSetting>().SingleOrDefault(x => x.User.SID == userSid);
        if (settings == null)
        {
            return null;
        }

        return new StartPageSettingsModel
        {
            PageType  = settings.PageType,
            DashboardId = settings.Dashboard?.Id
        };
    }

    /// <summary>
    /// Fixed list in display order Default, Jobs, Dashboard, Operator; Id holds the enum value cast
    /// to long.
    /// </summary>
    private static SelectItem<long>[] PageTypeItems()
    {
        return new[]
        {
            new SelectItem<long>
            {
                Id   = (long) PageType.Default,
                Name = PageType.Default.GetName(),
                Enum = PageType.Default.ToString()
            },
            new SelectItem<long>
            {
                Id   = (long) PageType.Jobs,
                Name = PageType.Jobs.GetName(),
                Enum = PageType.Jobs.ToString()
            },
            new SelectItem<long>
            {
                Id   = (long) PageType.Dashboard,
                Name = PageType.Dashboard.GetName(),
                Enum = PageType.Dashboard.ToString()
            },
            new SelectItem<long>
            {
                Id   = (long) PageType.Operator,
                Name = PageType.Operator.GetName(),
                Enum = PageType.Operator.ToString()
            }
        };
    }

    public IReadOnlyCollection<SelectItem<long>> GetPageTypes(string userSid, bool allTypes = false)
    {
        var currentUserSid = userProvider.GetCurrentUserSid();

        if (userSid != null && userSid != currentUserSid)
        {
            EnsureUserHasPermissions(currentUserSid);
        }

        if (userSid == null)
        {
            userSid = currentUserSid;
        }

        var types   = PageTypeItems();
        var results = new List<SelectItem<long>>();
        
        foreach (var type in types)
        {
            switch (type.Id)
            {
                case (long) PageType.Dashboard:
                {
                    // Dashboard needs ManagePlanning for the target user, not the caller. allTypes
                    // skips this filter but not the EditUser check above. continue moves on to the
                    // next type without adding this one.
                    if (!allTypes && !securityPermissionService.IsSubjectHasPermission(userSid, DORSANEXPermission.ManagePlanning))
                    {
                        continue;
                    }
                    results.Add(type);
                    break;
                }
                case (long) PageType.Operator:
                {
                    // Operator is offered only if the target user is an operator of at least one
                    // work center. Example: a user without ManagePlanning and without such work
                    // centers gets only Default and Jobs.
                    if (!allTypes && equipmentStaffService.GetWorkCenterIds(EquipmentStaffRole.Operator, userSid).Length == 0)
                    {
                        continue;
                    }
                    results.Add(type);
                    break;
                }
                default:
                {
                    results.Add(type);
                    break;
                }
            }
        }
        return results;
    }

    public StartPageSettingsModel Save([FromBody] UserStartPageSettingsModel model)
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

    public void BulkSave([FromBody] UserStartPageSettingsModel[] models)
    {
        var currentUserSid = userProvider.GetCurrentUserSid();

        // One permission check covers the whole batch and is made if any model names a user other
        // than the caller.
        if (models.Any(model => !string.IsNullOrEmpty(model.UserSid) && model.UserSid != currentUserSid))
        {
            EnsureUserHasPermissions(currentUserSid);
        }

        foreach (var model in models)
        {
            // Models with a null or empty SID are skipped here, whereas Save treats a null SID as
            // the caller.
            if (!string.IsNullOrEmpty(model.UserSid))
            {
                InternalSave(model.UserSid, model.Settings);
            }
        }
    }

    private StartPageSettingsModel InternalSave(string userSid, StartPageSettingsModel model)
    {
        var user = userStore.GetUserBySid<User>(userSid, false);

        var settings = dbContext.Session.Query.All<StartPageSetting>().SingleOrDefault(x => x.User == user);
        // The default page type means no custom start page: the stored row is removed if present,
        // and only PageType is echoed back, without DashboardId.
        if (model.PageType == default)
        {
            settings?.Remove();
            return new StartPageSettingsModel
            {
                PageType  = model.PageType
            };
        }

        if (settings == null)
        {
            // No setting exists yet for this user, so a new entity is created and bound to them.
            settings = new StartPageSetting
            {
                User = user
            };
        }

        settings.PageType  = model.PageType;
        // A dashboard is linked only for the Dashboard page type. An unknown DashboardId leaves it
        // null, and any other page type clears a previous link.
        settings.Dashboard = model.PageType == PageType.Dashboard ? dbContext.Session.Query.All<Dashboard>().SingleOrDefault(dashboard => dashboard.Id == model.DashboardId) : null;

        // Returns the input model unchanged, not a reread of the stored values.
        return model;
    }
    
    private void EnsureUserHasPermissions(string userSid)
    {
        if (!securityPermissionService.IsSubjectHasPermission(userSid, SubjectPermission.EditUser))
        {
            // The exception carries the permission's display name from the security wrapper.
            throw new InsufficientPermissionsException(securityWrapper.GetPermissionName(SubjectPermission.EditUser));
        }
    }

    public StartPageSettingsService(IUserStore userStore, IDatabaseContext dbContext, ISecurityWrapper securityWrapper,
        ICurrentUserProvider userProvider, ISecurityPermissionService securityPermissionService,
        IEquipmentStaffService equipmentStaffService)
    {
        this.userStore                 = userStore;
        this.dbContext                 = dbContext;
        this.securityWrapper           = securityWrapper;
        this.userProvider              = userProvider;
        this.securityPermissionService = securityPermissionService;
        this.equipmentStaffService     = equipmentStaffService;
    }
}
