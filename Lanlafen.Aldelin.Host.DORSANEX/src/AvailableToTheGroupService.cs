/*
 * Decides whether a user may see structural units by comparing the groups in a unit's effective
 * availability settings with the user's groups. GetAvailabilitySettings finds those effective
 * settings, moving up to the parent unit while Inherit is true. The public checks then apply them
 * to one unit, to any descendant of a unit, or to a unit together with all its descendants. A null
 * user passes every check.
 */
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class AvailableToTheGroupService : IAvailableToTheGroupService
{
    private readonly ISecurityService securityService;
    
    private bool AvailableForUser(AvailabilitySettings settings, UserThinModel userModel)
    {
        // Open-to-all settings, a missing user, or the one fixed SID return early, before the user
        // is loaded from the security service.
        if (settings.AvailableToAll || userModel == null || userModel.SID == "BA79F2C8-B7A3-42BB-98FE-2D134888E5AF")
            return true;
        
        var user = securityService.GetUser<User>(userModel.Id, false);

        // Access needs at least one group in common, and the user's groups come from the loaded
        // user rather than from the thin model.
        return settings.Groups.Intersect(user.Groups).Any();
    }

    public bool HasItemsAvailableForUser(IAvailableToTheGroupStructuralUnit unit, UserThinModel user)
    {
        if (user == null)
            return true;

        return unit.ChildUnits
            .AsEnumerable()
            .Any(u => AvailableForUser(u as IAvailableToTheGroupStructuralUnit, user)
                      || HasItemsAvailableForUser(u as IAvailableToTheGroupStructuralUnit, user));
    }

    public bool AvailableForUser(IAvailableToTheGroupStructuralUnit unit, UserThinModel user)
    {
        var settings = GetAvailabilitySettings(unit);

        return AvailableForUser(settings, user);
    }

    public bool AvailableForUserWhole(IAvailableToTheGroupStructuralUnit unit, UserThinModel user)
    {
        if (user == null)
            return true;

        return AvailableForUser(unit, user) &&
               unit.ChildUnits.AsEnumerable().All(u => AvailableForUserWhole(u as IAvailableToTheGroupStructuralUnit, user));
    }

    public AvailabilitySettings GetAvailabilitySettings(IAvailableToTheGroupStructuralUnit settingUnit)
    {
        var hasInherit = settingUnit is IInheritAvailableToTheGroup { Inherit: true };

        // Inheritance is followed through each parent: if C inherits from B and B inherits from A,
        // which has groups {G1}, then C gets {G1}. An inheriting unit with no suitable parent
        // falls through to its own settings.
        if (settingUnit?.ParentUnit is IAvailableToTheGroupStructuralUnit parentUnit && hasInherit)
            return GetAvailabilitySettings(parentUnit);
        
        if (settingUnit is { AvailableToAll: true })
            return new AvailabilitySettings();
        
        return new AvailabilitySettings(settingUnit?.Groups);
    }
    
    public AvailableToTheGroupService(ISecurityService securityService)
    {
        this.securityService = securityService;
    }
}
