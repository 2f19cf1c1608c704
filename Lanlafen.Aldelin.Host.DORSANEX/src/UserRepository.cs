/*
 * Reads one user and assembles the full view model, on top of the base read repository's entity
 * mapping. Get maps the user entity, then adds group memberships, logins, contacts and staffed
 * work centers from separate services. Logins are sorted into lists by their runtime type. Logins
 * of other types get a display name; for Windows logins this comes from an Active Directory
 * lookup, and for any other provider it is the provider key.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using System.Linq.Expressions;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;
public class UserRepository(IDatabaseContext dbContext, IMapperBase<DorsanexUser, UserViewModel> entityMapper,
    IEquipmentStaffService equipmentStaffService, ISecurityDataService securityDataService, ISecurityManagmentService securityManagmentService, ILogger<UserRepository> logger) :
    ReadRepository<DorsanexUser, UserViewModel>(dbContext, entityMapper)
{
    private readonly IEquipmentStaffService equipmentStaffService = equipmentStaffService;
    private readonly ISecurityDataService securityDataService = securityDataService;
    private readonly ISecurityManagmentService securityManagmentService = securityManagmentService;
    private readonly ILogger<UserRepository> logger = logger;

    public override UserViewModel Get(long id)
    {
        // The Single<DorsanexUser>(id) result is passed to the mapper as the base of the view
        // model. Every following assignment adds to that result.
        UserViewModel result = entityMapper.Map(dbContext.Session.Query.Single<DorsanexUser>(id)!);

        // Memberships are read from the Subject with the same id, and each group's Name fills both
        // Name and DisplayName.
        result.Memberships = (from @group in dbContext.Session.Query.Single<Subject>(id).Groups
                              select new GroupModel
                              {
                                  Id = @group.Id,
                                  Name = @group.Name,
                                  DisplayName = @group.Name,
                                  Description = @group.Description,
                              }).ToArray();

        result.Logins = GetUserLogins(id);

        result.Contacts = securityDataService.GetUserContacts(id).ToArray();

        // The staff entries are filtered by user id, then materialised with ToArray. The
        // projection into view models runs in memory over the matched entries.
        result.WorkCenters = equipmentStaffService.GetEntities().Where(x => x.Staff.Id == id).ToArray().Select(x => new UserWorkCenterViewModel
        {
            Id = x.Equipment.Id,
            Name = x.Equipment.Name,
            Description = x.Equipment.Description,
            DepartmentName = x.Equipment.Department.Name,
            Order = x.OrderIndex,
            StaffRole = x.StaffRole,
        }).ToArray();
        return result;
    }

    /// <summary>
    /// Each login lands in exactly one list, chosen by the first type test it passes. Only the
    /// logins that fall through to the general list get a DisplayName.
    /// </summary>
    private UserLoginsViewModel GetUserLogins(long id)
    {
        var logins = securityManagmentService.GetLogins(id).ToArray();
        var formLogins = new List<FormLoginModel>();
        var barcodeLogins = new List<BarcodeLoginModel>();
        var applicationLogins = new List<ApplicationLoginModel>();
        var userLogins = new List<UserLoginModel>();
        foreach (var item in logins)
        {
            if (item is FormLoginModel formLoginModel)
                formLogins.Add(formLoginModel);
            else if (item is BarcodeLoginModel barcodeLoginModel)
                barcodeLogins.Add(barcodeLoginModel);
            else if (item is ApplicationLoginModel applicationLoginModel)
                applicationLogins.Add(applicationLoginModel);
            else
            {
                item.DisplayName = GetDisplayName(item);
                userLogins.Add(item);
            }
        }
        return new()
        {
            FormLogins = formLogins,
            BarcodeLogins = barcodeLogins,
            ApplicationLogins = applicationLogins,
            UserLogins = userLogins
        };
    }

    /// <summary>
    /// Tries names in order: FullName, then "first last" or whichever part is set, then Login, then
    /// ProviderKey. Logins from any provider other than Windows return ProviderKey without a
    /// lookup.
    /// </summary>
    private string GetDisplayName(UserLoginModel model)
    {
        if (model.ProviderName != WindowsLogin.WindowsLoginProviderName)
        {
            return model.ProviderKey;
        }
        ActiveDirectoryUser user = null;
        try
        {
            // A failed lookup is logged and treated like a missing user, so the method falls back
            // to ProviderKey instead of throwing.
            user = securityDataService.GetActiveDirectoryUser(model.ProviderKey);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Error getting windows user display name");
        }
        if (user is null)
            return model.ProviderKey;

        if (!string.IsNullOrEmpty(user.FullName))
            return user.FullName;

        // Example: FirstName "A" with an empty LastName returns "A". Both set returns "A B".
        if (!string.IsNullOrEmpty(user.FirstName) || !string.IsNullOrEmpty(user.LastName))
        {
            if (!string.IsNullOrEmpty(user.FirstName) && !string.IsNullOrEmpty(user.LastName))
                return user.FirstName + " " + user.LastName;

            if (!string.IsNullOrEmpty(user.FirstName))
                return user.FirstName;

            return user.LastName;
        }

        if (!string.IsNullOrEmpty(user.Login))
            return user.Login;

        return model.ProviderKey;
    }
}
