/*
 * Decides whether a user may reach work centers and other structural units. Each unit's group
 * settings are resolved by following inheritance up the parent chain, and the result is cached per
 * unit id through the work center context service. A null SID or the system user always passes.
 * Any other user is loaded from the user store and matched by group SID. Tree-wide checks recurse
 * through child units.
 */
using System;
using System.Linq;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host;
using Lanlafen.DORSANEX.Host.WorkCenterContext;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class AvailabilitySettingsService : IAvailabilitySettingsService
    {
        private readonly IUserStore userStore;
        private readonly IWorkCenterContextService workCenterContextService;

        /// <summary>
        /// The order of the tests means the user store is queried only when the settings are
        /// restricted and the SID is a real user.
        /// </summary>
        private bool AvailableForUser(AvailabilitySettings settings, string userSid)
        {
            if (settings.AvailableToAll || userSid == null || userSid == User.SystemUser)
            {
                return true;
            }
            var user = userStore.GetUserBySid<User>(userSid, false);
            return settings.HasMatchForAnyOf(user.Groups);
        }

        /// <summary>
        /// True if any descendant at any depth is available. The unit itself is not checked, so a
        /// childless unit gives false unless userSid is null.
        /// </summary>
        public bool HasItemsAvailableForUser(IAvailableToTheGroupStructuralUnit unit, string userSid)
        {
            return userSid == null ||
                unit.ChildUnits.AsEnumerable().Any(u =>
                    AvailableForUser(u as IAvailableToTheGroupStructuralUnit, userSid) ||
                    HasItemsAvailableForUser(u as IAvailableToTheGroupStructuralUnit, userSid));
        }

        public bool AvailableForUser(long workCenterId, string userSid)
        {
            // Settings are built from the Equipment row only when the cache has no entry for this
            // id.
            var settings = workCenterContextService.GetOrAddAvailabilitySettings(workCenterId, () => GetAvailabilitySettings(Query.Single<Equipment>(workCenterId)));
            return AvailableForUser(settings, userSid);
        }

        public bool AvailableForUser(IAvailableToTheGroupStructuralUnit unit, string userSid)
        {
            var settings = workCenterContextService.GetOrAddAvailabilitySettings(unit.Id, () => GetAvailabilitySettings(unit));
            return AvailableForUser(settings, userSid);
        }

        /// <summary>
        /// Needs the unit and every descendant to be available, so one restricted child makes the
        /// whole result false.
        /// </summary>
        public bool AvailableForUserWhole(IAvailableToTheGroupStructuralUnit unit, string userSid)
        {
            return userSid == null ||
                (AvailableForUser(unit, userSid) &&
                unit.ChildUnits.AsEnumerable().All(u =>
                    AvailableForUserWhole(u as IAvailableToTheGroupStructuralUnit, userSid)));
        }

        public AvailabilitySettings GetAvailabilitySettings(IAvailableToTheGroupStructuralUnit settingUnit)
        {
            // A unit inherits only when it opts in and its parent can hold settings. For example,
            // an inheriting child under an AvailableToAll parent gets open settings.
            var inherit = settingUnit as IInheritAvailableToTheGroup is { Inherit: true };
            var parent = settingUnit?.ParentUnit as IAvailableToTheGroupStructuralUnit;
            if (inherit && parent is not null)
            {
                return GetAvailabilitySettings(parent);
            }
            if (settingUnit?.AvailableToAll == true)
            {
                return new AvailabilitySettings();
            }
            return new AvailabilitySettings(settingUnit?.Groups);
        }

        /// <summary>
        /// Loads all Equipment ids first, then filters them in memory. Each check goes through the
        /// per-id cache.
        /// </summary>
        public long[] GetAvailableWorkCenterIds(string userSid)
        {
            return Query.All<Equipment>().Select(x => x.Id).ToArray().Where(x => AvailableForUser(x, userSid)).ToArray();
        }

        public AvailabilitySettingsService(IUserStore userStore, IWorkCenterContextService workCenterContextService)
        {
            this.userStore = userStore;
            this.workCenterContextService = workCenterContextService;
        }
    }
}
